using UnityEngine;

/// <summary>
/// One racer's score and energies (CharacterContainer.scoreCtrl). Stunts that land add their score
/// to LevelScore and fill the energy; a full energy bar buys a super speed-up. Glide energy is
/// spent while the glide button is held; gliding scores over time and the glide's score is added
/// when it ends. Only the player's energy is shown, on the HUD's energy bar (EnergySpriteManager on
/// "TopPanel/sptEnergy" under UIController).
/// </summary>
public class ScoreManager
{
	// Energy that fills the bar; one point of stunt score is one point of energy.
	private const float maxEnergy = 200f;
	// Super speed-up time, in seconds, bought by a full bar.
	private const float superSpeedUpTimeOfFullEnergy = 5f;
	// Glide energy is seconds of gliding with the button held.
	private const float maxGlideEnergy = 5f;
	private const float glideScorePerSecond = 20f;

	private float levelScore;
	private float energy;
	private float glideEnergy;
	private float tempGlideScore;

	private EnergySpriteManager energyBar;

	public ScoreManager()
	{
		Reset();
	}

	/// <summary>
	/// Starts the race over: no score, an empty energy bar, full glide energy.
	/// </summary>
	public void Init()
	{
		Reset();
		UpdateEnergyBar();
	}

	private void Reset()
	{
		levelScore = 0;
		energy = 0;
		glideEnergy = maxGlideEnergy;
		tempGlideScore = 0;
	}

	public float LevelScore
	{
		get { return levelScore; }
	}

	/// <summary>
	/// Adds a landed stunt's score (SkillController) to the level score and fills the energy by the
	/// same amount, up to full.
	/// </summary>
	public void AddStuntScore(float score)
	{
		if (score <= 0)
		{
			return;
		}
		levelScore += score;
		energy = Mathf.Clamp(energy + score, 0, maxEnergy);
		UpdateEnergyBar();
	}

	public bool EnergyEnough()
	{
		return energy >= maxEnergy;
	}

	public void ResetEnergy()
	{
		energy = 0;
		UpdateEnergyBar();
	}

	/// <summary>
	/// The super speed-up time the current energy buys: 5 seconds for a full bar.
	/// </summary>
	public float CalcSuperSpeedUpTime()
	{
		return superSpeedUpTimeOfFullEnergy * energy / maxEnergy;
	}

	public float GlideEnergy
	{
		get { return glideEnergy; }
	}

	public bool HasGlideEnergy()
	{
		return glideEnergy > 0.01f;
	}

	/// <summary>
	/// Spends one step of glide energy (called every step while the glide button is held).
	/// </summary>
	public void UsingGlideEnergy()
	{
		glideEnergy = Mathf.MoveTowards(glideEnergy, 0, Time.deltaTime);
	}

	/// <summary>
	/// Adds one step of glide score to the running glide (called every step while gliding).
	/// </summary>
	public void KeepAddingGlideScore()
	{
		tempGlideScore += glideScorePerSecond * Time.deltaTime;
	}

	/// <summary>
	/// Ends the running glide: its score goes into the level score and the glide count starts again.
	/// </summary>
	public void ResetTempGlideScore()
	{
		levelScore += tempGlideScore;
		tempGlideScore = 0;
	}

	/// <summary>
	/// Shows the energy on the HUD bar, for the player's score only; AI scores have no bar.
	/// </summary>
	private void UpdateEnergyBar()
	{
		CharacterContainer player = MainSceneContainer.Instance.GetCharContainer("Player");
		if (!player || player.scoreCtrl != this)
		{
			return;
		}
		if (!energyBar && UIController.Instance)
		{
			Transform bar = UIController.Instance.transform.Find("TopPanel/sptEnergy");
			if (bar)
			{
				energyBar = bar.GetComponent<EnergySpriteManager>();
			}
		}
		if (energyBar)
		{
			energyBar.SetEnergy(energy, maxEnergy);
		}
	}
}
