using LitJson;

/// <summary>
/// Response data of a protocol (the D of BaseProtocol): filled from the reply's "data" object.
/// </summary>
public interface IData
{
	void parse(JsonData json);
}
