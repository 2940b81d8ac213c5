/// <summary>
/// Specializes AncestorWithComponent for the Player component and adds no members of its own.
/// </summary>
public class PlayerReference : AncestorWithComponent<Player>
{

}
