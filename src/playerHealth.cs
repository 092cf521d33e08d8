using UnityEngine;

/// <summary>
/// The player's health, on the Player object. Damage comes as messages from hazards and the
/// controller; it reaches health through mainUIcontroll's hurt fades, which call back
/// fcDamagePlayerOnce or fcPlayereDamageContinous. Every change is shown by fcFadePlayerHealth,
/// health grows back while alive, and at 0 mainUIcontroll gets fcPlayerIsDead.
/// </summary>
public class playerHealth : MonoBehaviour {

	public float maxHealth = 100f;
	public float health;
	public float regenerationPerSecond = 10f;
	public bool isDead;
	public HurtType hurtType;
	public GameObject mainControll;

	float damageOnce;
	float damageContinous;

	void Awake () {
		health = maxHealth;
	}

	void Start () {
		mainControll = GameObject.FindGameObjectWithTag ("mainControll");
		mainControll.SendMessage ("fcFadeOriginalPlayerHealth", maxHealth);
		mainControll.SendMessage ("fcFadePlayerHealth", health);
	}

	void Update () {
		if (!isDead && health < maxHealth) {
			health = Mathf.Min (maxHealth, health + regenerationPerSecond * Time.deltaTime);
			mainControll.SendMessage ("fcFadePlayerHealth", health);
		}
	}

	/// <summary>
	/// A single hit: the amount waits for the hurt fade, which applies it at once.
	/// </summary>
	void fcStartPlayerDamageOnce (float _damage) {
		if (isDead) {
			return;
		}
		damageOnce = _damage;
		mainControll.SendMessage ("fcStartPlayerHurtDamage");
	}

	/// <summary>
	/// Damage that the continuous fade applies when it starts; while another fade runs, none
	/// starts and the damage is applied at once.
	/// </summary>
	void playerDamage (int _damage) {
		if (isDead) {
			return;
		}
		damageContinous += _damage;
		mainControll.SendMessage ("fcStartDamageFadingContinous");
		if (damageContinous > 0f) {
			fcPlayereDamageContinous ();
		}
	}

	void fcHurtType (HurtType _hurtType) {
		hurtType = _hurtType;
	}

	void fcDamagePlayerOnce () {
		fcApplyDamage (damageOnce);
	}

	void fcPlayereDamageContinous () {
		fcApplyDamage (damageContinous);
		damageContinous = 0f;
	}

	void fcApplyDamage (float _damage) {
		if (isDead) {
			return;
		}
		health = Mathf.Max (0f, health - _damage);
		mainControll.SendMessage ("fcFadePlayerHealth", health);
		if (health <= 0f) {
			isDead = true;
			mainControll.SendMessage ("fcPlayerIsDead", 1);
		}
	}
}
