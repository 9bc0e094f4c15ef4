/// <summary>
/// Anything a weapon or projectile can hit: enemies and the Basilisk's body parts.
/// </summary>
public interface IEnemyHit {
    void RecieveHit(int damage);
}
