/// <summary>
/// Quest-item window with no members of its own.
/// </summary>
public class UITamePets : UINeedQuestItem
{
}
