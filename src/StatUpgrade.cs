/*
 * Spends one upgrade point to raise a chosen stat and shows the new value on that stat's icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUpgrade : MonoBehaviour {

    /// <summary>
    /// st is used both as a STAT value and as an index into statIconInfo.
    /// </summary>
    public void SetStatUpgrade(int st) {
        // Nothing changes when there are no points left.
        if (GameCore.sharedCore.upgradePoint <= 0) {
            return;
        }

        float changeFirst = 0;
        float changeSecond = 0;


        Player _player = GameCore.sharedCore.player;

        switch ((STAT)st) {
            case STAT.HP:
                // Adds 30 to current HP as well, so the added maximum is filled right away.
                _player.HP += 30;
                // The chained assignment puts the new maximum into changeFirst for display.
                changeFirst = _player.MaxHP += 30;
                break;

            case STAT.AD:
                changeFirst = _player.MinAD += 1.2f;
                changeSecond = _player.MaxAD += 1.2f;
                break;

            case STAT.DEF:
                changeFirst = _player.MinDEF += 0.5f;
                changeSecond = _player.MaxDEF += 0.5f;
                break;

            case STAT.CRT:
                // A stat at its cap returns early, so no point is spent. The caps match the ones
                // SaveData writes.
                if (_player.CRT >= 100) return;

                changeFirst = _player.CRT += 1.5f;
                break;

            case STAT.CRA:
                if (_player.CRA >= 175) return;

                changeFirst = _player.CRA += 1.5f;
                break;

            case STAT.DRN:
                if (_player.VP >= 100) return;

                changeFirst = _player.VP += 1.5f;
                break;
        }

        // The point is spent only after a stat actually changed.
        StatWindow.SW.SetPoint(-1);
        StatBackground.call.statIconInfo[st].setData(st, changeFirst, changeSecond);
    }
}
