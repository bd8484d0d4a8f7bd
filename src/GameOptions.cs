/*
 * Keeps the player's sound, push, account and tilt settings in memory and stores them as one JSON
 * text under the options key of the config save. The constructor loads at once, and a missing
 * record is replaced by the current defaults. SaveOptions writes the same data.option_setting
 * layout that LoadOptions reads.
 */
using UnityEngine;
using LitJson;

public class GameOptions
{
    /// <summary>
    /// Stored as its int value, so reordering the members changes what saved options mean.
    /// </summary>
    public enum TILT_MODE
    {
        DEGREE_0,
        DEGREE_15,
        DEGREE_30,
        DEGREE_45,
        JOYSTICK,
        MAX
    }
	public bool 		isBgmOn = true;
	public bool 		isFxSoundOn = true;
	public string 		snsAccountId = string.Empty;
    public bool         isPushOn = true;

	public int 			newNotificationCount;
    public TILT_MODE    tiltMode =  TILT_MODE.JOYSTICK;

	
	public GameOptions()
	{
		LoadOptions ();
	}
	
	public void LoadOptions () 
	{
        string content = Util.ES2Load<string>("config_data", "options");

        // When nothing is stored, the defaults above are written out so the next load finds a
        // record.
        if (content == null)
        {
            SaveOptions();
            return;
        }

        JsonData jsonData = JsonIO.getTextToJsonData(content);
        if (jsonData == null)
            return;

        // Without data.option_setting, the fields keep their defaults and nothing is saved.
        if (jsonData.Keys.Contains("data"))
        {
            JsonData data = jsonData["data"];

            if (data.Keys.Contains("option_setting"))
            {
                JsonData option_setting = data["option_setting"];
                this.isFxSoundOn = JsonIO.getBoolValue(option_setting, "isFxSoundOn");
                this.isBgmOn = JsonIO.getBoolValue(option_setting, "isBgmOn");
                this.isPushOn = JsonIO.getBoolValue(option_setting, "isPushOn");
                this.snsAccountId = JsonIO.getStringValue(option_setting, "snsAccountId");
                this.newNotificationCount = JsonIO.getIntValue(option_setting, "newNotificationCount");
                // The stored int is cast back to the enum. DEGREE_30 is passed here, while the
                // field itself defaults to JOYSTICK.
                this.tiltMode = (TILT_MODE)JsonIO.getIntValue(option_setting, "tiltMode", (int)TILT_MODE.DEGREE_30);

                EFDebug.Log("Loaded Option" + 
                    "\n" + "isBgmOn: " + isBgmOn +
                    "\n" + "isFxSoundOn: " + isFxSoundOn +
                    "\n" + "snsAccountId: " + snsAccountId +
                    "\n" + "tiltMode: " + tiltMode + 
                    "\n" + "isPushOn: " + isPushOn);
            }
        }
	}
		
	public void SaveOptions()
	{
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = true;

        writer.WriteObjectStart();
        {
            writer.WritePropertyName("data");
            writer.WriteObjectStart();

            this.ToJsonData(writer);

            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        Util.ES2Save<string>("config_data", "options", writer.TextWriter.ToString());
	}
		
		/// <summary>
		/// Writes only the option_setting property and its object, so the caller must already have
		/// opened the enclosing object.
		/// </summary>
		public void ToJsonData(JsonWriter writer)
		{
        writer.WritePropertyName("option_setting");
        writer.WriteObjectStart();
        {
            writer.WritePropertyName("isFxSoundOn");
            writer.Write(this.isFxSoundOn);

            writer.WritePropertyName("isBgmOn");
            writer.Write(this.isBgmOn);

            writer.WritePropertyName("isPushOn");
            writer.Write(this.isPushOn);

            writer.WritePropertyName("snsAccountId");
            writer.Write(this.snsAccountId);

            writer.WritePropertyName("newNotificationCount");
            writer.Write(this.newNotificationCount);

            writer.WritePropertyName("tiltMode");
            writer.Write((int)this.tiltMode);
        }
        writer.WriteObjectEnd();
		}
}
