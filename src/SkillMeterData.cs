/// <summary>
/// Plain data holder pairing a meter's current, demo and maximum values with the stat type whose
/// icon SkillMeterProgressBar.UpdateBar shows.
/// </summary>
public class SkillMeterData
{
	public int Value;
	public int DemoValue;
	public int MaxValue;
	public Types Type;

	public SkillMeterData() { }
	public SkillMeterData(int value, int demoValue, int maxValue, Types type)
	{
		Value = value;
		DemoValue = demoValue;
		MaxValue = maxValue;
		Type = type;
	}

	public enum Types
	{
		Amount,
		Cost,
		Mood,
		Speed,
		Time,
		Tips
	}
}
