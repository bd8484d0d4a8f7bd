using UnityEngine;

/// <summary>
/// The map of the play scene: the parents the floes, creatures and fish are loaded under, and the
/// MapLoader that builds them from the stage's map data.
/// </summary>
public class MapManager : MonoBehaviour
{
	public MapLoader mapLoader;
	public Transform footHoldsParent;
	public Transform villiansParent;
	public Transform eventFlagsParent;

	/// <summary>
	/// Builds the map. A relay keeps the old goal as the new start and drops the rest first.
	/// </summary>
	public void LoadMap(StageBodyData body, bool isRelayGame)
	{
		if (isRelayGame)
		{
			mapLoader.ClearFoothold(footHoldsParent);
			mapLoader.ClearData(villiansParent);
			mapLoader.ClearData(eventFlagsParent);
		}

		mapLoader.LoadFootHoldData(body.footholdData, footHoldsParent, isRelayGame);
		mapLoader.LoadVillianData(body.villianData, villiansParent);
		mapLoader.LoadEventFlagData(body.eventflagData, eventFlagsParent);
	}

	public FootHold GetStartFootHold()
	{
		foreach (FootHold footHold in footHoldsParent.GetComponentsInChildren<FootHold>())
		{
			if (footHold.isStart)
			{
				return footHold;
			}
		}
		return null;
	}
}
