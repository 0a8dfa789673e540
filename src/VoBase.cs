using MyJson;

/// <summary>
/// A record that fills itself from JSON.
/// </summary>
public abstract class VoBase {

	public abstract void Unserialized (IJsonNode json);
}
