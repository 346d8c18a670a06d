/*
 * Checks the player script built by MakePlayer: spending money and gold, armour and health under
 * damage, death and revive by video, and experience and levels. It also covers hidden package
 * rewards, respawn after a fall and the tank turret cooldown. Each test reads its result back
 * through PlayerPrefs, normalized values, the money label, the dead panel or the objects the
 * player changes.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void StatsLoadFromPrefsAndSpendingSaves()
    {
        PlayerPrefs.SetInt("PlayerMoney", 1250);
        player = MakePlayer();
        // 1250 is shown padded to seven digits, and the player object is registered as the
        // Behavior Designer global variable Player.
        Assert.Equal("0001250", money.text);
        Assert.Same(player.gameObject, ((SharedGameObject)GlobalVariables.Instance.GetVariable("Player")).Value);

        Assert.True(player.SpendMoney(1250));
        // Spending all 1250 leaves nothing, so even 1 more is refused, and 0 is saved.
        Assert.False(player.SpendMoney(1));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.False(player.SpendGold(1));
    }

    [Fact]
    public void ArmourTakesHitsBeforeHealthAndDeathPausesTime()
    {
        PlayerPrefs.SetInt("PlayerMoney", 100);
        player = MakePlayer();
        player.Damage(150, Vector3.zero, false, Vector3.zero);
        // Health stays full after 150 damage, so the armour took all of it, and a quarter of the
        // armour remains.
        Assert.Equal(1f, player.NormalizeHealth());
        Assert.Equal(0.25f, player.NormalizeArmour());

        // 250 more uses up the remaining armour, and the rest reaches health.
        player.Damage(250, Vector3.zero, false, Vector3.zero);
        Assert.Equal(0f, PlayerPrefs.GetFloat("playerArmour"));
        Assert.True(player.NormalizeHealth() < 1f);

        // Death pauses time, shows the dead panel and costs all 100 money.
        player.Damage(1000, Vector3.zero, false, Vector3.zero);
        Assert.False(player.IsAlive());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(deadPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void ReviveByVideoRefillsAndResumes()
    {
        player = MakePlayer();
        player.Damage(1000, Vector3.zero, false, Vector3.zero);
        // Reviving restores life, time and full armour and hides the dead panel.
        player.ClickReviveReward();
        Assert.True(player.IsAlive());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(deadPanel.activeSelf);
        Assert.Equal(1f, player.NormalizeArmour());
    }

    [Fact]
    public void ExperienceCarriesAcrossLevelUps()
    {
        player = MakePlayer();
        // 400 plus 650 is 1050; ending at level 2 with 550 left means 500 went to the level-up,
        // the next level needs 600, and the level gives one stat point.
        player.GiveEXP(400);
        player.GiveEXP(650);
        Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
        Assert.Equal(600, PlayerPrefs.GetInt("playerEXPNextLevel"));
        Assert.Equal(550, PlayerPrefs.GetInt("playerEXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("playerStatPoints"));
        Assert.Equal(715, player.CalculateEXP(1));
    }

    [Fact]
    public void HiddenPackagesPayAndDoubleRewardPaysPerPackage()
    {
        Sounds();
        player = MakePlayer();
        GameObject popup = Obj("Popup");
        Add<Text>(popup);
        player.hiddenPackagesPopup = Add<DG.Tweening.DOTweenAnimation>(popup);
        player.packageRewardPopup = Obj("Reward");
        player.packageRewardPopup.SetActive(false);
        // Two packages are set up, one with each flag; collecting one shows the reward popup, and
        // the double reward then brings PlayerMoney to 300.
        player.InitPackage(false);
        player.InitPackage(true);
        player.CollectHiddenPackage();
        Assert.True(player.packageRewardPopup.activeSelf);
        player.GiveDoublePackageReward();
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void FallingOffTheMapRespawns()
    {
        player = MakePlayer();
        player.respawnPos.position = new Vector3(5, 1, 5);
        // At y -200 the player has fallen off the map and is put back at respawnPos on the next
        // frame.
        player.transform.position = new Vector3(0, -200, 0);
        Frames(1);
        Assert.Equal(new Vector3(5, 1, 5), player.transform.position);
    }

    [Fact]
    public void TankFiresOnlyAfterCooldown()
    {
        player = MakePlayer();
        GameObject tank = Obj("Tank");
        TankWeapons weapons = Add<TankWeapons>(tank);
        weapons.spawnPos = Obj("Spawn", tank).transform;
        weapons.fireDirection = Obj("Dir", tank).transform;
        weapons.fireDirection.localPosition = new Vector3(0, 0, 10);
        weapons.tankFire = Add<AudioSource>(tank);
        // The rocket is a child of spawnPos and serves as both the loaded rocket and the prefab.
        GameObject rocket = Obj("Rocket", weapons.spawnPos.gameObject);
        Add<Rigidbody>(rocket).isKinematic = true;
        Add<BoxCollider>(rocket).enabled = false;
        Add<Projectile>(rocket);
        weapons.rocketSpawn = rocket;
        weapons.rocketPrefab = rocket;
        player.tank = weapons;

        // Firing replaces rocketSpawn with a new rocket; a second shot right away leaves it
        // unchanged, and after 1.1 seconds the turret fires again.
        player.FireTankTurret();
        GameObject loaded = weapons.rocketSpawn;
        player.FireTankTurret();
        Assert.Same(loaded, weapons.rocketSpawn);
        Seconds(1.1f);
        player.FireTankTurret();
        Assert.NotSame(loaded, weapons.rocketSpawn);
    }
}
