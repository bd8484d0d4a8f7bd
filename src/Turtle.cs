/// <summary>
/// The floating turtle the hero can ride (Hero.OnMountedTurtle / OnDismountedTurtle).
/// </summary>
public class Turtle : Villian
{
}
