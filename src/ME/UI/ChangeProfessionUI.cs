using ME.Entity;
using pelvavio;
using pelvavio.game;

namespace ME.UI
{
    /// <summary>
    /// 转职界面: its profession buttons ask the server for the change; the answer brings the new
    /// profession's gear and spell slots, and the main soldier takes that profession.
    /// </summary>
    public class ChangeProfessionUI : Frame
    {
        /// <summary>
        /// Buttons pass the profession's value (1 warrior, 2 mage, ...).
        /// </summary>
        public void ChangeProfession(int profession)
        {
            var professionType = (Profession)profession;
            if (professionType == PlayerManager.mainPlayer.professionType || GameConnection.IsPending<MessageProfessionInfoNoti>())
            {
                return;
            }
            GameConnection.Register<MessageProfessionInfoNoti>((msg) =>
            {
                PlayerManager.mainPlayer.SC_Import(msg as MessageProfessionInfoNoti);
                PlayerManager.mainSoldier.ChangeProfession(professionType);
            }, true);
            GameConnection.Send(new MessageExchangeProfessionReq { newprofession = professionType });
        }

        public void CloseUI()
        {
            DestoryUI();
        }
    }
}
