/// <summary>
/// An enemy's life; it adds nothing to NetworkLifeController.
/// </summary>
public class NetworkEnemyLifeController : NetworkLifeController
{
}
