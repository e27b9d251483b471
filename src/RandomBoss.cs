using UnityEngine;

/// <summary>
/// A boss hurt on its parts: its hp is what the parts have left, it dies when all are broken, and
/// the BossBar shows its hp from when it appears.
/// </summary>
public class RandomBoss : Soldier {
	public HitPart[] hitPartList = new HitPart[0];

	protected override void resetHP() {
		hp = 0;
		for (int i = 0; i < hitPartList.Length; i++) {
			hitPartList[i].hp = hitPartList[i].maxHp;
			hp += hitPartList[i].hp;
		}
	}

	protected override void appear() {
		base.appear();
		HeadFactory.instance.bossBar.init(this, transform);
	}

	/// <summary>
	/// Hurts the part shot, or any intact part for a hit on no part (an explosion, the guide's
	/// shot); a broken part takes no more.
	/// </summary>
	public override void onHit(int power, RaycastHit hit) {
		if (_dead || !_shown) {
			return;
		}
		HitPart part = null;
		for (int i = 0; i < hitPartList.Length && part == null; i++) {
			if (hitPartList[i].part == hit.transform) part = hitPartList[i];
		}
		for (int i = 0; i < hitPartList.Length && part == null; i++) {
			if (hitPartList[i].hp > 0) part = hitPartList[i];
		}
		if (part == null || part.hp <= 0) {
			return;
		}
		part.hp = part.hp > power ? part.hp - power : 0;
		hp = 0;
		for (int i = 0; i < hitPartList.Length; i++) {
			hp += hitPartList[i].hp;
		}
		hurt(power, hit);
		HeadFactory.instance.bossBar.refreshHP(hp);
		if (hp <= 0) {
			die();
		}
	}

	public override void resetHeadPos() {
		base.resetHeadPos();
		HeadFactory.instance.bossBar.updatePos(getHeadPos());
	}

	public override void hideHead() {
		base.hideHead();
		HeadFactory.instance.bossBar.hide();
	}
}
