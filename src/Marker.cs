/// <summary>
/// Places an edge indicator for a direction, given in degrees, on the border of a fixed
/// 600-pixel-high area starting at screenX. ShipMarker and WayPointMarker work out the angle and
/// alpha and then call DrawTextureInSector. Each 90-degree sector maps to one edge, going
/// clockwise: top, right, bottom, left. The texture is rotated so that it faces outward from that
/// edge.
/// </summary>
[System.Serializable]
public class Marker
{
  public Marker() {
  }

  /// <summary>
  /// Expects an angle in [0, 360); values outside that range fall into the top branch with t
  /// outside 0..1. freeWidth and freeHeight are the travel left once the scaled texture is
  /// subtracted. For example, screenWidth 800 with a 100-pixel texture at scale 0.28 gives
  /// freeWidth 772.
  /// </summary>
  protected virtual void DrawTextureInSector(float angle, float scale, float screenX, float screenWidth, UnityEngine.Texture texture) {
    float t;
    t = default(float);
    float freeWidth = (screenWidth - (scale * texture.width));
    float freeHeight = (600f - (scale * texture.height));
    if (angle >= 315 || !(angle >= 45)) {
      // The 315..45 wrap is shifted to 0..90, so 315 maps to the left end and 0 maps to the
      // middle. For example, angle 0 gives t 0.5 and x = screenX + 386.
      angle = (angle < 315 ? (angle + 45) : (angle - 315));
      t = (angle / 90f);
      MWGUI.DrawTexture((screenX + (freeWidth * t)), 0, scale, texture);
    }
    else {
      float x, y;
      if (!(angle < 225)) {
        t = ((angle - 225) / 90f);
        x = screenX;
        y = (freeHeight - (freeHeight * t));
        // The pivot is the texture's centre in screen space. The opposite rotation after the draw
        // restores the GUI matrix so that later GUI calls are not rotated.
        UnityEngine.GUIUtility.RotateAroundPivot(-90f, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
        MWGUI.DrawTexture(x, y, scale, texture);
        UnityEngine.GUIUtility.RotateAroundPivot(90, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
      }
      else if (!(angle < 135)) {
        t = ((angle - 135) / 90f);
        // Moves right to left as the angle goes from 135 to 225.
        x = (screenX + freeWidth - (freeWidth * t));
        y = freeHeight;
        UnityEngine.GUIUtility.RotateAroundPivot(180, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
        MWGUI.DrawTexture(x, y, scale, texture);
        UnityEngine.GUIUtility.RotateAroundPivot(-180, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
      }
      else if (!(angle >= 135) && !(angle < 45)) {
        t = ((angle - 45) / 90f);
        x = (screenX + freeWidth);
        // Moves top to bottom as the angle goes from 45 to 135.
        y = (freeHeight * t);
        UnityEngine.GUIUtility.RotateAroundPivot(90, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
        MWGUI.DrawTexture(x, y, scale, texture);
        UnityEngine.GUIUtility.RotateAroundPivot(-90f, UnityEngine.GUIUtility.GUIToScreenPoint(new UnityEngine.Vector2(x + (((texture.width * scale)) / 2f), y + (((texture.height * scale)) / 2f))));
      }
    }
  }
}
