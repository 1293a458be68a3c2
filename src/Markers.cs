/*
 * Keeps the terrain's markers in two lists: those not yet in range and those registered for
 * drawing. About every two seconds, FixedUpdate asks each unregistered marker whether it is in
 * range of this ship and moves the ones that are. OnGUI draws every registered marker within the
 * horizontal band chosen by PlaceToScreenSector. Start needs a Ship component that provides a
 * terrain.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Markers : MonoBehaviour, IGUISplitScreen {
    private int fixedUpdateCount;
    private List<IMarker> unregisteredMarkers;
    private List<IMarker> registeredMarkers;

    private float screenWidth;
    private float screenX;
    private int sector;

    public Markers() {
        unregisteredMarkers=new List<IMarker>();
        registeredMarkers=new List<IMarker>();
        screenWidth=Screen.width;
    }

    public void Start() {
        unregisteredMarkers=transform.GetComponent<Ship>().GetTerrain().GetMarkers();

        fixedUpdateCount=0;
    }

    public void OnGUI() {
        GUI.matrix=MWGUI.GetMatrix();

        if(sector==1){ // two players 1 left screen
            screenWidth=GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width/2f,Screen.height/2f)).x;
            screenX=0;
        }else if(sector==2){ // two players 1 right screen
            screenWidth=GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width/2f,Screen.height/2f)).x;
            screenX=GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width/2f,Screen.height/2f)).x;
        }else if(sector==0){ // single player
            screenWidth=GUIUtility.ScreenToGUIPoint(new Vector2(Screen.width,Screen.height)).x;
            screenX=0;
        }
        // Reset so the band is recomputed only after the next PlaceToScreenSector call. The
        // initial 0 still yields a full-width band on the first pass.
        sector=-1;

        foreach (var marker in registeredMarkers){
            // When CameraDynamic is 1, no camera is passed, so markers measure direction from the
            // ship's own axes. Otherwise they use the child camera.
            if(GameMgr.Instance.CameraDynamic==1){
                marker.DrawMarker(transform,screenX,screenWidth,null);
            }else{
                marker.DrawMarker(transform,screenX,screenWidth,GetComponentInChildren<Camera>().transform);
            }
        }
    }

    public void PlaceToScreenSector(int sector)
    {
       this.sector=sector;
    }

    public void FixedUpdate() {
        // With a 0.02 s fixed step, the threshold is 100, so a scan runs on every 102nd call,
        // about every 2.04 s.
        if(fixedUpdateCount++>2/Time.fixedDeltaTime) {
            fixedUpdateCount=0;
            // Iterates over a copy because matching markers are removed from unregisteredMarkers
            // inside the loop.
            List<IMarker> copy=new List<IMarker>(unregisteredMarkers);
            foreach(var marker in copy) {
                if(marker.MarkerInRange(transform)) {
                    registeredMarkers.Add(marker);
                    unregisteredMarkers.Remove(marker);
                }
            }
        }
    }

    public void RemoveDestroyedShipMarker(IMarker marker)
    {
        // Removes the marker from whichever list holds it. A marker in neither list is ignored.
        if(registeredMarkers.Contains(marker))registeredMarkers.Remove(marker);
        if(unregisteredMarkers.Contains(marker))unregisteredMarkers.Remove(marker);
    }
}
