/// <summary>
/// Which kind of map object the editor places (TORVITRO.AllObjectManager.CreateObject).
/// </summary>
public enum OBJGROUP
{
	E_OBJGROUP_FOOTHOLD,
	E_OBJGROUP_VILLIAN
}
