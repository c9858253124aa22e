/// <summary>
/// The game's sound effects; each value indexes one AudioSource of MainAudio.
/// </summary>
public enum TypeAudio
{
	Click,
	Counting,
	Die,
	Gem,
	GiftOpen,
	GiftShake,
	Jump,
	LandWave,
	NewBest,
	Spin,
	StartGame
}
