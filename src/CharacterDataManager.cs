/// <summary>
/// Owns the character level table (Data/hero) and the skill table (Data/skill); both are loaded
/// when this is constructed.
/// </summary>
public class CharacterDataManager
{
	public CharacterDataTable	characterTable;

	public SkillDataTable		skillTable;

	public CharacterDataManager()
	{
		characterTable	= new CharacterDataTable();
		skillTable		= new SkillDataTable();
	}
}
