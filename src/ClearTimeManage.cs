/*
 * Singleton holding one clear-time string per stage, each starting as "95999". CheckNewRecord
 * compares the first five characters of the stored and new times as integers. A tie also counts as
 * a record. It reports the outcome through GameMain's IsNewRecord. Both strings need five leading
 * digits, or Substring or Parse throws.
 */
namespace Ninja360
{
    class ClearTimeManage
    {
        private string[] clearTime;
        private static ClearTimeManage clearTimeManage;
        public static ClearTimeManage GetInstance()
        {
            if (clearTimeManage == null)
            {
                clearTimeManage = new ClearTimeManage();
            }

            return clearTimeManage;
        }

        private ClearTimeManage()
        {
            clearTime = new string[(int)StageID.StageNum];

            for (int i = 0; i < clearTime.Length; i++)
            {
                clearTime[i] = "95999";
            }
        }

        public string GetTime(StageID _id)
        {
            return clearTime[(int)_id];
        }

        public void SetTime(StageID _id, string _time)
        {
            this.clearTime[(int)_id] = _time;
        }

        public void CheckNewRecord(StageID _id,string _time)
        {
            // Example: stored "95999" against new "01234…" gives 1234 ≤ 95999, so the new time
            // replaces it.
            if (int.Parse(clearTime[(int)_id].Substring(0,5)) 
                >= int.Parse(_time.Substring(0, 5)))
            {
                clearTime[(int)_id] = _time;
                GameMain.GetInstance().IsNewRecord = true;
            }
            else
            {
                GameMain.GetInstance().IsNewRecord = false;
            }
        }

    }
}
