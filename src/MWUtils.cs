using UnityEngine;

/// <summary>
/// Small helpers: random signs and recolouring of models and particles.
/// </summary>
public static class MWUtils
{
    /// <summary>
    /// +1 or -1, each with the same chance.
    /// </summary>
    public static int GetRandomSign()
    {
        return Random.value < 0.5f ? -1 : 1;
    }

    /// <summary>
    /// Tints the renderers of target (and of all its children when withChildren is set): the first
    /// material of each renderer, the one carrying the team texture, gets color; its other
    /// materials get otherColor (white leaves their textures as they are).
    /// </summary>
    public static void ChangeTextureColor(Transform target, Color color, Color otherColor, bool withChildren)
    {
        Component[] renderers = withChildren ? target.GetComponentsInChildren(typeof(Renderer)) : target.GetComponents(typeof(Renderer));
        foreach (Renderer renderer in renderers)
        {
            Material[] materials = renderer.materials;
            for (int i = 0; i < materials.Length; i++)
                materials[i].color = i == 0 ? color : otherColor;
        }
    }

    /// <summary>
    /// Gives every colour step of the particle animators under target the colour's hue, keeping
    /// each step's own alpha so the fading stays.
    /// </summary>
    public static void ChangeParticleAnimatorColor(Transform target, Color color)
    {
        foreach (ParticleAnimator animator in target.GetComponentsInChildren(typeof(ParticleAnimator)))
        {
            Color[] colors = animator.colorAnimation;
            for (int i = 0; i < colors.Length; i++)
                colors[i] = new Color(color.r, color.g, color.b, colors[i].a);
            animator.colorAnimation = colors;
        }
    }
}
