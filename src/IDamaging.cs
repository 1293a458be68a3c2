/// <summary>
/// Extends IGlobal with a damage multiplier setter and a per-collision damage amount.
/// </summary>
public interface IDamaging : IGlobal
{
    void SetDamageMultiplier(float multiplier);

    float DamageAmount(UnityEngine.Collision collision);
}
