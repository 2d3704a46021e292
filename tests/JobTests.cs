/*
 * Plays the game through the Play helpers: Title or Game starts it, Run feeds scripted steps such
 * as key, click, drag, down, up and wait, and the asserts then read named Texts, PlayerPrefs and
 * the game's manager singletons. Tests that need saved progress set PlayerPrefs before starting.
 * Several clear monsters or items, or place a monster with MonsterAt, before acting.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, in its order, played through the start.
public class JobTests : Play
{
    [Fact]
    public void FloorSelectLabelsTheEightFloorsEndingAtMaxFloor() {
        PlayerPrefs.SetInt("MaxFloor", 10);
        Title();
        // With MaxFloor 10 the eight labels run B3 to B10, so the first button is MaxFloor minus
        // 7.
        Assert.Equal(new[] { "B3", "B4", "B5", "B6", "B7", "B8", "B9", "B10" }, Enumerable.Range(1, 8).Select(i => Text("Stage" + i)));
    }

    [Fact]
    public void StageButtonStartsARunOnItsFloor() {
        PlayerPrefs.SetInt("MaxFloor", 3);
        Title();
        Run("click Stage3");
        // The third button with MaxFloor 3 starts the run at floor 2, which the HUD shows as B2.
        Assert.Equal(2, PlayerPrefs.GetInt("StartFloor"));
        Assert.Equal("FLOOR B2", Text("Floor"));
    }

    [Fact]
    public void HowToPlayPagesRoundAndGoesBack() {
        Title();
        Run("click HowToPlay");
        var page = Find<ExplainPage>("Canvas");
        Assert.Equal("PAGE 1 / 3", Text("Page"));
        // Prev on page 1 wraps round to page 3; two Nexts from 3 then wrap to 1 and stop at 2.
        Run("click Prev");
        Assert.Equal("PAGE 3 / 3", Text("Page"));
        // imageList is zero-based, so page 3 shows imageList[2].
        Assert.Same(page.imageList[2], page.showPage.sprite);
        Run("click Next", "click Next");
        Assert.Equal("PAGE 2 / 3", Text("Page"));
        Run("click Back");
        Assert.Equal("1", Text("Stage1"));
    }

    [Fact]
    public void EachFloorIsAMapWithPlayerStairMonstersAndItemsOnFloor() {
        Game();
        var floor = Cells(MapManager.MM.floorList);
        var walls = Cells(MapManager.MM.wallList);
        var rocks = Cells(RockManager.RM.rockList.Select(r => r.gameObject));
        // Only items whose object is active count toward the five.
        var items = ItemManager.IM.itemList.Where(i => i.gameObject.activeSelf).Select(i => i.transform.position).ToArray();
        var standing = Monsters.Select(m => m.transform.position).Concat(items).Append(player.transform.position).Select(Cell).ToArray();

        Assert.Equal(5, Monsters.Length);
        Assert.Equal(5, items.Length);
        Assert.NotEmpty(walls);
        Assert.NotEmpty(rocks);
        // xUnit's Subset takes the superset first: every rock cell must be a floor cell.
        Assert.Subset(floor, rocks);
        Assert.All(standing, c => Assert.Contains(c, floor));
        // No two of the monsters, items and player may share a cell.
        Assert.Equal(standing.Length, standing.Distinct().Count());
        var stair = Cell(GameObject.Find("Stair").transform.position);
        Assert.DoesNotContain(stair, walls.Concat(standing));
    }

    [Fact]
    public void ArrowsAndJoystickMoveThePlayerAndTheCameraFollows() {
        Game();
        var p = Open(3);
        MonsterAt(p, 20);
        Run("key RightArrow 10", "wait 1");
        // 0.6 fits ten frames of 0.06, twice the 0.03 a frame of the half-radius drag below.
        Assert.Equal(p.x + 0.6f, player.transform.position.x, 3);
        Assert.Equal(player.transform.position, GameObject.Find("CameraRig").transform.position);
        Assert.Equal(new Vector3(1, 0, 0), GameObject.Find("MiniMap").transform.up);

        // Half the radius: half speed, for the drag's frame, ten more and the one that lets go.
        Run("drag JoyStick 150 100", "wait 10", "up JoyStick");
        // 11 frames at 0.03 add 0.33, so the player ends 0.93 past p.x.
        Assert.Equal(p.x + 0.6f + 11 * 0.03f, player.transform.position.x, 3);
    }

    [Fact]
    public void ShiftDashesForwardWhileWalking() {
        Game();
        var p = Open(6);
        MonsterAt(p, 20);
        Run("key RightArrow 2", "key RightArrow LeftShift", "wait 30");
        // The Z skill below is held to this same 3 to 3.3 range, so both dashes cover one
        // distance.
        Assert.InRange(player.transform.position.x - p.x, 3f, 3.3f);
    }

    [Fact]
    public void AttackKillsAMonsterForExpAndALevelUpGivesPoints() {
        Game();
        var m = MonsterAt(Open(2), 1);
        m.MinAD = m.MaxAD = 0;
        Run("key LeftControl", "wait 40");
        Assert.InRange(m.HP, 1, m.MaxHP - 1);
        // The HP text floors the value, so 87.6 HP would read "87 / 100".
        Assert.Equal(Mathf.FloorToInt(m.HP) + " / 100", m.hpBar.hpText.text);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.name == "Damage");

        // From "0 / 1" at level 1 (see the HUD test), this one kill must reach level 2, after
        // which EXP starts again at 0 of 4.
        m.HP = 1;
        Run("key LeftControl", "wait 40");
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal("Lv. 2", Text("Level"));
        Assert.Equal("0 / 4", Text("EXP"));
        Assert.Equal("2", StatWindow.SW.text.text);
    }

    [Fact]
    public void AttackOpensAnItemBoxForASkillCharge() {
        Game();
        // Subtracting (20, 0, 0) takes back the offset given to MonsterAt, giving the open spot;
        // the item box is then set one unit along x from it.
        var p = MonsterAt(Open(2), 20).transform.position - new Vector3(20, 0, 0);
        var item = ItemManager.IM.itemList.First(i => i.gameObject.activeSelf);
        item.transform.position = p + new Vector3(1, 0, 0);
        Run("key LeftControl");
        Assert.True(item.open);
        Assert.Equal(4, GameCore.sharedCore.skill.Sum(s => s.leftNum));
    }

    [Fact]
    public void AttackOpensARockToWalkThroughAndItClosesBehind() {
        Game();
        // With monsters and items cleared, the rock is the only thing the attack can reach.
        EnemyManager.EM.ClearEnemy();
        ItemManager.IM.ClearItem();
        var (rock, side, key) = RockAndSide();
        var box = rock.GetComponent<BoxCollider>();
        player.transform.position = rock.transform.position + side;
        Run("key LeftControl", "wait 34");
        // The rock must still be solid after 34 waited frames and turn into a trigger on the 35th.
        Assert.False(box.isTrigger);
        Run("wait 1");
        Assert.True(box.isTrigger);

        Run("key " + key + " 45");
        // 45 frames of walking must bring the player within 0.7 of the rock's far side, its
        // position minus side.
        Assert.InRange(Vector3.Distance(player.transform.position, rock.transform.position - side), 0, 0.7f);
        Run("wait 36");
        Assert.False(box.isTrigger);
    }

    [Fact]
    public void SkillsSpendAChargeEach() {
        Game();
        var p = Open(6);
        var m = MonsterAt(p, 2);
        player.HP = 100;
        Run("key C");
        // Both heals in this file fit a fifth of the missing HP out of 300: (300 - 100) / 5 = 40
        // here, and (300 - 150) / 5 = 30 in the HUD test.
        Assert.Equal(140, player.HP, 3);
        // One use leaves 0, so each skill checked here starts with a single charge.
        Assert.Equal("0", Text("Skill1Charges"));

        Run("key X");
        Assert.True(m.HP < m.MaxHP);
        Assert.Equal("0", Text("Skill2Charges"));

        m.gameObject.SetActive(false);
        Run("key RightArrow 2", "key RightArrow Z", "wait 30");
        Assert.InRange(player.transform.position.x - p.x, 3f, 3.3f);
        Assert.Equal("0", Text("Skill3Charges"));
    }

    [Fact]
    public void MonsterChasesGoesHomeAndAttacks() {
        Game();
        var p = Open(3);
        var m = MonsterAt(p, 3);
        Assert.Equal(Monster.MonsterFSM.IDLE, m.fsmState);
        Run("wait 10");
        // The monster stands 3 along x from p, so chasing the player at p takes it below its
        // originPos.x.
        Assert.Equal(Monster.MonsterFSM.MOVE, m.fsmState);
        Assert.True(m.transform.position.x < m.originPos.x);

        player.transform.position += new Vector3(0, 0, 50);
        Run("wait 60");
        // With the player moved 50 along z, 60 frames must bring it back exactly onto originPos
        // and into IDLE.
        Assert.Equal(Monster.MonsterFSM.IDLE, m.fsmState);
        Assert.Equal(m.originPos, m.transform.position);

        player.transform.position = p;
        Run("wait 100");
        // Back at p, 100 frames must let it hit the player below the starting 300 HP.
        Assert.True(player.HP < 300);

        // Left right after an attack away from home, it goes home too.
        player.transform.position += new Vector3(0, 0, 50);
        Run("wait 150");
        Assert.Equal(m.originPos, m.transform.position);
    }

    [Fact]
    public void StairLeadsToANewMapOneFloorDownWithStrongerMonsters() {
        Game();
        var stair = GameObject.Find("Stair").transform;
        player.transform.position = stair.position;
        Run("wait 1");
        Assert.Equal("FLOOR B1", Text("Floor"));
        Assert.NotEqual(stair.position, player.transform.position);
        // B1 monsters have 105 MaxHP, against the 100 of the first floor's monster in the attack
        // test: 5 percent more.
        Assert.All(Monsters, m => Assert.Equal(105, m.MaxHP, 3));
    }

    [Fact]
    public void DeathSavesStatsPointsAndFloorAndShowsTheTitle() {
        Game();
        player.transform.position = GameObject.Find("Stair").transform.position;
        Run("wait 1");
        player.MaxHP = 330;
        GameCore.sharedCore.upgradePoint = 3;
        player.HP = 1;
        MonsterAt(Open(2), 1);
        Run("wait 60");

        // Reaching B1 before dying must turn the title's second button into B1.
        Assert.Equal("B1", Text("Stage2"));
        // The saved STATstr starts with the MaxHP of 330 set above, followed by '%'-separated
        // pairs.
        Assert.StartsWith("330%10/15%5/7%", PlayerPrefs.GetString("STATstr", ""));
        Assert.Equal(3, PlayerPrefs.GetInt("LeftPoint"));
    }

    [Fact]
    public void StatWindowShowsSavedStatsExplainsAndUpgrades() {
        // The fields are split by '%': 330 for HP, 12/18 read as the AD range, three more pairs
        // and a last 3 that StatLV shows.
        PlayerPrefs.SetString("STATstr", "330%12/18%6/8%10/100%20/175%5/100%3");
        PlayerPrefs.SetInt("LeftPoint", 1);
        Game();
        Run("click OpenStat");
        Assert.True(Find<Animator>("StatWindow").GetBool("UP"));
        Assert.Equal("1", Text("Points"));
        Assert.Equal("330", Text("StatHP"));
        Assert.Equal("3", Text("StatLV"));

        Run("down StatCRT");
        Assert.Equal("CRT", Text("StatTitle"));
        Run("up StatCRT");
        // Releasing the stat hides its popup; Find returns only active objects, so it gives null.
        Assert.Null(GameObject.Find("StatPopup"));

        Run("click UpAD");
        // One point raises both ends by 1.2, a tenth of the lower 12: 12 + 1.2 = 13.2 and 18 + 1.2
        // = 19.2.
        Assert.Equal("13.2 ~ 19.2", Text("StatAD"));
        Assert.Equal("0", Text("Points"));
        Run("click CloseStat");
        Assert.False(Find<Animator>("StatWindow").GetBool("UP"));
    }

    [Fact]
    public void BackSavesMaxFloorForThisRunAndTheNext() {
        Game();
        player.transform.position = GameObject.Find("Stair").transform.position;
        Run("wait 1", "click Back");
        Assert.Equal("B1", Text("Stage2"));
        // The prefs file is read straight from disk, so this line must come from Back saving
        // MaxFloor 1.
        Assert.Contains("MaxFloor=1", File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void HudShowsHpExpLevelFloorAndFrameTime() {
        Game();
        EnemyManager.EM.ClearEnemy();
        Run("wait 100");
        Assert.Equal("300 / 300", Text("HP"));
        Assert.Equal("0 / 1", Text("EXP"));
        Assert.Equal("Lv. 1", Text("Level"));
        Assert.Equal("FLOOR 1", Text("Floor"));
        // 20.0 ms is 1000 / 50.
        Assert.Equal("20.0 ms (50 fps)", Text("FPS"));

        player.HP = 150;
        Run("key C");
        Assert.Equal("180 / 300", Text("HP"));
        // 180 of 300 HP gives the HP bar an x scale of 0.6.
        Assert.Equal(0.6f, GameCore.sharedCore.statUI.hpImage.transform.localScale.x, 3);
    }
}
