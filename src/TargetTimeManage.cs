namespace Ninja360
{
    /// <summary>
    /// Target times (gold, silver, bronze) of each stage, as five-digit MSSHH strings like
    /// ClearTimeManage's.
    /// </summary>
    class TargetTimeManage
    {
        public static void GetTargetTime(StageID _id, out string _gold, out string _silver, out string _bronze)
        {
            switch (_id)
            {
                default:
                    _gold = "01000";
                    _silver = "01500";
                    _bronze = "02000";
                    break;
            }
        }
    }
}
