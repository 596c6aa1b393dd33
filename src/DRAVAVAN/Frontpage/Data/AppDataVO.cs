/*
 * Top-level app configuration response. When the base class sees a zero error code, it calls
 * DeserializeData. That method reads the nested configs object and several top-level lists, then
 * copies the nested object's Launch, Config, Api and Copy onto this object so callers can reach
 * them directly.
 */
using System.Collections.Generic;
using Altetia.Data;
namespace DRAVAVAN.Frontpage.Data
{
    public class AppDataVO : BaseNetDataVO
    {
        /// <summary>
        /// Kept only as the source for the four public fields copied from it.
        /// </summary>
        private InnerAppDataVO m_InnerAppData;

        public LaunchVO Launch;
        public ConfigVO Config;
        public ApiVO Api;
        public Dictionary<string, string> Copy;
        public List<string> HoroscopeSigns;
        public List<StateDataVO> LotteryStates;
        public List<ServerMessageVO> Messages;
        public UserLevelingVO Levels;

        public AppDataVO() : base()
        {

        }

        public override void DeserializeData()
        {
            m_InnerAppData = Serialization.DeserializeElementVO<InnerAppDataVO>("appConfigs");
            HoroscopeSigns = Serialization.DeserializeList<string>("horoscopeSigns");
            LotteryStates = Serialization.DeserializeListVO<StateDataVO>("lotteryStates");
            Messages = Serialization.DeserializeListVO<ServerMessageVO>("messages");
            Levels = Serialization.DeserializeElementVO<UserLevelingVO>("levels");

            // These assignments share references with the nested object; they do not copy its
            // contents.
            Launch = m_InnerAppData.Launch;
            Config = m_InnerAppData.Config;
            Api = m_InnerAppData.Api;
            Copy = m_InnerAppData.Copy;
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
