using ME.Entity;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// 升级界面 (Consts.LevelUpUI): the main soldier's new level, opened by MainUI and the battle settlement
    /// when a LevelUp message arrives.
    /// </summary>
    public class LevelUpUI : Frame
    {
        public Text level;

        protected override void Start()
        {
            base.Start();
            level.text = UIUtils.FormatLevel(PlayerManager.mainSoldier.level);
        }
    }
}
