/*
 * Reads only the save's version before the full data class is chosen.
 */
using Newtonsoft.Json;

public class MinimalDataSave {
	public int version;

	[JsonConstructor]
	public MinimalDataSave()
	{
	}
}
