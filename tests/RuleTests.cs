/*
 * Checks game rules in a live scene through the base class's helpers: each test loads the title or
 * first stage, sets fields on the player, monsters or saved prefs, drives input with typed
 * commands, then reads positions, stats and UI text. Saved progress is written before Title or
 * Game runs, because the base constructor has already cleared it. Movement tests park one monster
 * far east and hide the rest so nothing else moves or blocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and limits that the jobs rest on.
public class RuleTests : Play
{
    [Fact]
    public void LeftoverStageButtonsShowARedXAndDoNothing() {
        PlayerPrefs.SetInt("MaxFloor", 2);
        Title();
        // With MaxFloor 2, only the first three buttons get floor labels; the other five read X.
        Assert.Equal(new[] { "1", "B1", "B2", "X", "X", "X", "X", "X" }, Enumerable.Range(1, 8).Select(i => Text("Stage" + i)));
        var button = Find<StageButton>("Stage4");
        Assert.Equal(Color.red, button.myText.color);
        Assert.Equal(Color.black, button.myImg.color);

        Run("click Stage4");
        // StartFloor stays unset (the -1 default), and Stage1 still existing shows the title scene
        // never left.
        Assert.Equal(-1, PlayerPrefs.GetInt("StartFloor", -1));
        Assert.NotNull(GameObject.Find("Stage1"));
    }

    [Fact]
    public void WallsAndClosedRocksBlockTheWay() {
        Game();
        var p = Open(1, true);
        MonsterAt(p, 20);
        Run("key RightArrow 60");
        // The wall is one cell east, so holding the key gets the player only 0.2 off its cell
        // centre.
        Assert.Equal(p.x + 0.2f, player.transform.position.x, 3);

        EnemyManager.EM.ClearEnemy();
        ItemManager.IM.ClearItem();
        var (rock, side, key) = RockAndSide();
        player.transform.position = rock.transform.position + side;
        Run("key " + key + " 60");
        // The player starts one unit from the rock, so stopping at 0.8 means a 0.2 step before it
        // blocked.
        Assert.Equal(0.8f, Vector3.Distance(player.transform.position, rock.transform.position), 3);
    }

    [Fact]
    public void DashNeedsWalkingAndStopsShortOfAWall() {
        Game();
        var p = Open(3, true);
        MonsterAt(p, 20);
        Run("key LeftShift", "wait 10");
        // Shift without walking leaves the player exactly at p.
        Assert.Equal(p, player.transform.position);

        // The wall's face is 2.5 away: the dash ends 10% of its length short of it.
        Run("key RightArrow", "key RightArrow LeftShift", "wait 30");
        Assert.InRange(player.transform.position.x - p.x, 2.1f, 2.3f);
    }

    [Fact]
    public void AttackDamageIsCriticalLessDefenceAndStealsLife() {
        Game();
        var m = MonsterAt(Open(2), 1);
        m.MinAD = m.MaxAD = 0;
        m.MinDEF = m.MaxDEF = 5;
        player.MinAD = player.MaxAD = 20;
        player.CRT = 100;
        player.CRA = 50;
        player.VP = 10;
        player.HP = 100;
        Run("key LeftControl", "wait 40");
        // A sure critical raises 20 by 50% to 30, less DEF 5 leaves 25 taken; 10% of 30 heals 3.
        Assert.Equal(75, m.HP, 3);
        Assert.Equal(103, player.HP, 3);

        m.MinDEF = m.MaxDEF = 40;
        Run("key LeftControl", "wait 40");
        // DEF 40 above the 30 hit deals nothing, and HP does not rise.
        Assert.Equal(75, m.HP, 3);
    }

    [Fact]
    public void LevelUpNeedsLevelSquaredAndDropsTheSurplus() {
        Game();
        player.SetExp(1);
        player.SetExp(3);
        // Level 1 needed 1 and was met; level 2 needs 4.
        Assert.Equal("3 / 4", Text("EXP"));
        player.SetExp(5);
        Assert.Equal("Lv. 3", Text("Level"));
        // 3 + 5 = 8 passes 4, but the extra 4 is dropped.
        Assert.Equal("0 / 9", Text("EXP"));
        Assert.Equal("5", StatWindow.SW.text.text);
    }

    [Fact]
    public void SkillNeedsAChargeAndWaitsOutItsCoolDown() {
        Game();
        EnemyManager.EM.ClearEnemy();
        var heal = GameCore.sharedCore.skill[0];
        player.HP = 100;
        // Without a charge this press heals nothing.
        Run("key C");
        heal.AddSkill();
        Run("key C");
        Assert.Equal(140, player.HP, 3);
        Assert.Equal(1, heal.leftNum);

        Run("wait 150", "key C");
        Assert.Equal(172, player.HP, 3);
        Run("wait 150", "key C");
        // The one charge left was spent above, so this press finds none.
        Assert.Equal(172, player.HP, 3);
    }

    [Fact]
    public void UpgradeNeedsAPointAndStopsAtItsCap() {
        PlayerPrefs.SetString("STATstr", "300%10/15%5/7%100/100%0/175%0/100%1");
        Game();
        // No point yet, so MaxHP stays 300.
        Run("click UpHP");
        Assert.Equal(300, player.MaxHP);

        StatWindow.SW.SetPoint(1);
        Run("click UpCRT");
        // CRT is already at 100, its cap, so the point is kept.
        Assert.Equal(100, player.CRT);
        Assert.Equal("1", Text("Points"));

        Run("click UpHP");
        Assert.Equal(330, player.MaxHP);
        Assert.Equal("330", Text("StatHP"));
        Assert.Equal("0", Text("Points"));
    }

    [Fact]
    public void JoystickSpeedIsAtMostFull() {
        Game();
        var p = Open(3);
        MonsterAt(p, 20);
        Run("drag JoyStick 400 100", "up JoyStick");
        // Dragging 400 far past the stick still moves only the 0.06 that full speed gives.
        Assert.Equal(p.x + 0.06f, player.transform.position.x, 3);
    }
}
