/// <summary>
/// The sounds the scripts name; each value indexes SoundManager.sounds.
/// </summary>
public enum SoundS {
	bosssml1,
	bosssml3,
	ButtonClick,
	Coin,
	DieBoss,
	DoubleKill,
	explosion,
	Hitted,
	HitWeaponThrow,
	Jump,
	LeagenKill,
	MonsterKill,
	PentaKill,
	QuadraKill,
	Run,
	SlashAttack,
	Soundno,
	Throw,
	TripleKill,
	UpChao
}
