/// <summary>
/// The speed boost (MCharacterController.shouldBoost). boostDuration is how long one boost lasts, in
/// seconds; the boost sound is not restarted within that time.
/// </summary>
public class Booster
{
	public static float boostDuration = 2f;
}
