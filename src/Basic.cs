/*
 * Collects the translucent objects queued during a frame in a fixed 600-slot array, sorts them by
 * depth from the camera with the farthest first, and renders them in that order so nearer
 * see-through objects are drawn over farther ones. GetInstance creates the one shared instance.
 * ResetDrawObjectData empties the queue and SetDrawObjectData appends to it. SortObject then
 * orders the entries by camera depth, and Draw renders them in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    class Basic
    {
        const short OBJECT_NUM = 600;             //描画するオブジェクト数

        int num;                     //総数
        /// <summary>
        /// Shared instance. GetObject returns it without creating it, so it is null until
        /// GetInstance has run once.
        /// </summary>
        static Basic basic;          //インスタンス

        /// <summary>
        /// インスタンス取得メソッド
        /// </summary>
        /// <returns>ステージクラスのインスタンス</returns>
        public static Basic GetInstance()
        {
            if (basic == null)
            {
                basic = new Basic();
            }
            return basic;
        }
        public static Basic GetObject()
        {
            return basic;
        }

        GameObject[] gameObject = new GameObject[OBJECT_NUM];

        // コンストラクタ
        Basic()
        {
            for (int i = 0; i < OBJECT_NUM; i++)
            {
                gameObject[i] = null;
            }
            num = 0;
        }

        /// <summary>
        /// 配列に積んだオブジェクトをリセット
        /// </summary>
        public void ResetDrawObjectData()
        {
            for (int i = 0; i < OBJECT_NUM; i++)
            {
                gameObject[i] = null;
            }
            num = 0;
        }

        /// <summary>
        /// Appends at index num, so entries stay packed from slot 0 with no gaps until the next
        /// reset.
        /// </summary>
        public void SetDrawObjectData(GameObject _gameObject)
        {
            // 配列に積まれた数を格納
            gameObject[num] = _gameObject;
            num++;
        }

        // オブジェクトをカメラとの距離でソートする 遠→近
        public void SortObject()
        {
            float[] distance = new float[num];

            int i = 0;  // 全オブジェクトではなく使用中のオブジェクトのみを探索する
            for (int f = 0; f < OBJECT_NUM; f++)
            {
                // Entries are packed from the front, so the first null slot marks the end of the
                // queue and unused slots are never measured.
                if (gameObject[f] == null) { break; }

                distance[i] = gameObject[f].ComputeDistance(Camera.GetObject());
                i++;
            }
            // Swap sort into descending distance: whenever a later entry is farther than the
            // current one, the two objects trade places along with their distances. Distances 5,
            // 20, 10 become 20, 5, 10 on the first pass and 20, 10, 5 on the second.
            for (int sort = 0; sort < i - 1; sort++)             // 要素の数だけ繰返す
            {
                for (int sort2 = sort + 1; sort2 < i; sort2++)   // sort+1番目から最後まで繰返す
                {
                    if (distance[sort] < distance[sort2])        // 前のデータが後のデータより小さい場合
                    {
                        GameObject obj = gameObject[sort];
                        gameObject[sort] = gameObject[sort2];
                        gameObject[sort2] = obj;

                        float tmp = distance[sort];             // tmpにdt[sort]を保存
                        distance[sort] = distance[sort2];       // dt[sort+1]をdt[sort]に代入
                        distance[sort2] = tmp;                  // tmpをdt[sort+1]に代入
                    }
                }
            }
        }

        public void Draw()
        {
            for (int i = 0; i < num; i++)
            {
                gameObject[i].Rendering();
            }
        }
    }
}
