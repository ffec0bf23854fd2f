/// <summary>
/// Adds no members to ModelPiece; its type alone marks enemy minions.
/// </summary>
public class EnemyMinion : ModelPiece
{
}
