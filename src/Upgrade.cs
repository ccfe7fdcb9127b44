/// <summary>
/// A string key paired with an integer value; Level keeps the highest value for each key.
/// </summary>
public class Upgrade
{
    public string Key;
    public int Value;
    public Upgrade( string key, int value )
    {
        Key = key;
        Value = value;
    }
}
