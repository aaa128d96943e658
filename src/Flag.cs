/*
 * Sets, clears and tests bit flags held in byte, ushort and uint values, with one static overload
 * per width. FlagOn and FlagOff change the caller's variable through ref, while GetFlag only reads
 * the value passed in.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class Flag
    {
        #region [ビットフラグ]
        /// <summary>
        /// ビットフラグ
        /// </summary>
        /// <param name="_base">上げる数</param>
        /// <param name="_check">ビットフラグチェック対象の数</param>
        public static void FlagOn(ref byte _base, byte _check) // あげる数がbyte型の時
        {
            // OR keeps every bit already set and adds each bit of _check; for example 0b0001 with
            // _check 0b0100 becomes 0b0101. Setting a bit that is already on changes nothing.
            _base = (byte)(_base | _check); // _check で立っているビットに 1 をいれる
        }

        // フラグを立てる
        public static void FlagOn(ref ushort _base, ushort _check) // あげる数がushort型の時
        {
            _base = (ushort)(_base | _check);
        }

        // フラグを立てる
        public static void FlagOn(ref uint _base, uint _check) // あげる数がuint型の時
        {
            _base = _base | _check;
        }

        /// <summary>
        /// ビットフラグ
        /// </summary>
        /// <param name="_base">下げる数</param>
        /// <param name="_check">ビットフラグチェック対象の数</param>
        public static void FlagOff(ref byte _base, byte _check) // 下げる数がbyte型の時
        {
            // ~_check is computed as an int, so it is cast back to byte before the AND; 0b0101
            // with _check 0b0100 becomes 0b0001.
            _base = (byte)(_base & (byte)~_check); // _check で立っているビットに 0 をいれる
        }

        // フラグを落とす
        public static void FlagOff(ref ushort _base, ushort _check) // 下げる数がushort型の時
        {
            _base = (ushort)(_base & (ushort)~_check);
        }

        // フラグを落とす
        public static void FlagOff(ref uint _base, uint _check) // 下げる数がuint型の時
        {
            _base = _base & ~_check;
        }

        /// <summary>
        /// ビットフラグ 
        /// 
        /// チェック機能
        /// </summary>
        /// <param name="_base">チェックする数</param>
        /// <param name="_check">ビットフラグチェック対象の数</param>
        /// <returns>_check のビットがすべて立っていれば true</returns>
        public static bool GetFlag(byte _base, byte _check) // チェックする数がbyte型の時
        {
            // True only when every bit of _check is set in _base, not just any of them: 0b0101
            // tested against 0b0110 gives false. A _check of 0 always gives true.
            if ((_base & _check) == _check)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // 指定したフラグが立っているかどうか
        public static bool GetFlag(ushort _base, ushort _check) // チェックする数がushort型の時
        {
            if ((_base & _check) == _check)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // 指定したフラグが立っているかどうか
        public static bool GetFlag(uint _base, uint _check) // チェックする数がuint型の時
        {
            if ((_base & _check) == _check)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
