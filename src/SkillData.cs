/*
 * Describes one skill from the table by key, trigger type, name and description. It is built
 * either from raw ints or from the JSON keys KEY, TYPE, NAME and DESCRIPTION, and missing JSON
 * keys give None types and empty text.
 */
using UnityEngine;
using LitJson;

public class SkillData
{
	public enum SkillType
	{
		None = 0,
		HeartChargeTermDown,
		HeartSlotAdd,
		ChallengeTicketAdd,
		RaceTimeAdd,
		OctopusInkTimeDown,
		SealBounceDown,
		GoldHeartTermAdd,
		BonusZoneAdd,
		Revival,
		/// <summary>
		/// Must stay last, because its value sizes the per-character skill arrays and bounds loops
		/// over skill types.
		/// </summary>
		Max
	}

	public enum TriggerType
	{
		None = 0,
		Passive,
		Active,
	}

	public SkillType key;

	public TriggerType trigger_type;

	public string name;

	public string description;
	
	public SkillData()
	{
	}

	public SkillData(int _key, int _trigger_type, string _name, string _description)
	{
		key		= (SkillType)_key;
		trigger_type	= (TriggerType)_trigger_type;
		name			= _name;
		description		= _description;
	}

	public SkillData(JsonData jsonData)
	{
		key		= (SkillType)JsonIO.getIntValue(jsonData, "KEY", 0);
		trigger_type	= (TriggerType)JsonIO.getIntValue(jsonData, "TYPE", 0);
		name			= JsonIO.getStringValue(jsonData, "NAME", string.Empty);
		description		= JsonIO.getStringValue(jsonData, "DESCRIPTION", string.Empty);
	}
}
