using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace Ninja360
{
    // ▼レイキャストクラス -----------------------------------------------------------
    class MyRay
    {
        // 交差したモデルの交点までの距離を返す関数（交差しなかったらnullを返す）。
        public static float? GetIsHitRay(Vector3 _pos, Vector3 _dir, out Vector3 _n, Matrix _mat, float _rotZ, ModelName _id)
        {
            // レイの作成。
            Ray ray = new Ray(_pos, _dir);

            float minDist = float.MaxValue;

            System.Nullable<float> result;
            Vector3 v1, v2, v3, n;
            // 当たり判定。
            result = RayIntersectsModel(ray, ModelManage.GetObject().GetModel(_id), _mat,
                out v1, out v2, out v3, out n);

            if (result != null)
            {
                // 現在の最短距離より短いか
                if (result < minDist && result != null)
                {
                    // 最短距離を取得
                    minDist = (float)result;
                }
            }

            // The normal is in model space and is only rotated about Z by _rotZ degrees. Any other
            // rotation or scale in _mat is not applied to it.
            _n = Vector3.TransformNormal(n, Matrix.CreateRotationZ(MathHelper.ToRadians(_rotZ)));

            return result;
        }

        // 交差を判定。
        private static float? RayIntersectsModel(Ray ray, Model model, Matrix modelTransform,
            out Vector3 vertex1, out Vector3 vertex2, out Vector3 vertex3, out Vector3 _n)
        {
            vertex1 = vertex2 = vertex3 = _n = Vector3.Zero;

            // ワールド座標からモデル空間にレイを移す逆行列。
            Matrix inverseTransform = Matrix.Invert(modelTransform);
            ray.Position = Vector3.Transform(ray.Position, inverseTransform);
            ray.Direction = Vector3.TransformNormal(ray.Direction, inverseTransform);

            // モデルからモデルの各種情報を取ってくる。
            var tris = (System.Collections.Generic.Dictionary<string, object>)model.Tag;
            if (tris == null)
            {
                throw new System.InvalidOperationException("Model.Tag is not set correctly. Make sure your model was built using the custom TrianglePickingProcessor.");
            }

            // 粗い当たり判定（スフィアブロック）。
            System.Nullable<float> result;
            {
                // 粗い当たり判定を取る。
                BoundingSphere boundSphere = (BoundingSphere)tris["BoundingSphere"];

                // 粗い範囲に当たってなかったらそもそも当たっていないので、それ以上の処理をしない。
                System.Nullable<float> boundDist = boundSphere.Intersects(ray);

                // Cheap bounding-sphere rejection before the per-triangle loop.
                if (boundDist == null)
                {
                    return null;
                }
            }

            // 細かい当たり判定に入る。
            System.Nullable<float> distance = null;
            // Flat triangle list: every three vertices make one face, so the length must be a
            // multiple of 3.
            Vector3[] vertices = (Vector3[])tris["Vertices"];
            Vector3 n = Vector3.Up;

            // ポリゴンで３頂点（１面）ずつレイと交差判定をする。
            for (int i = 0; i < vertices.Length; i += 3)
            {
                // 交差はあるか。
                RayIntersectsTriangle(ref ray,
                        ref vertices[i],
                            ref vertices[i + 1],
                                ref vertices[i + 2],
                                    out n, out result);

                // 交差しているか。
                if (result != null)
                {
                    // 既に最近距離がわかっているなら。
                    if (distance != null)
                    {
                        // 交差結果が最近の距離以上ならば。
                        if (result >= distance && result != null)
                        {
                            // 最近の距離は更新しない。
                            continue;
                        }
                    }

                    // 最近の距離を更新。
                    distance = result;
                    // The normal and vertices are taken only when a strictly nearer hit is found,
                    // so for equal distances the first triangle wins.
                    _n = n;
                    // 各頂点もワールド座標に変換して格納しておく。
                    Vector3.Transform(ref vertices[i], ref modelTransform, out vertex1);
                    Vector3.Transform(ref vertices[i + 1], ref modelTransform, out vertex2);
                    Vector3.Transform(ref vertices[i + 2], ref modelTransform, out vertex3);
                }
            }

            return distance;
        }

        /// <summary>
        /// Möller–Trumbore test: U and V are barycentric weights, and the hit lies inside the
        /// triangle when U ≥ 0, V ≥ 0 and U + V ≤ 1.
        /// </summary>
        private static void RayIntersectsTriangle(ref Ray ray, ref Vector3 vertex1,
            ref Vector3 vertex2, ref Vector3 vertex3, out Vector3 _normal, out System.Nullable<float> result)
        {
            _normal = Vector3.Up;

            // ３角形（１面）を作っている３点から２辺のベクトル。
            Vector3 edge1, edge2;
            Vector3.Subtract(ref vertex2, ref vertex1, out edge1);
            Vector3.Subtract(ref vertex3, ref vertex1, out edge2);

            // ３角形（１面）の辺ベクトルと、レイのベクトルとの外積。
            Vector3 directionCrossEdge2;
            Vector3.Cross(ref ray.Direction, ref edge2, out directionCrossEdge2);

            // 上記２つのベクトルの内積を取る。
            float determinant;
            Vector3.Dot(ref edge1, ref directionCrossEdge2, out determinant);

            // 内積が０に近いとき、レイが１面に並行であり、衝突していない。
            if (determinant > -float.Epsilon && determinant < float.Epsilon)
            {
                result = null;
                return;
            }

            float inverse = 1.0f / determinant;

            // 衝突判定の真偽値として、割合を求める。
            Vector3 distance;
            Vector3.Subtract(ref ray.Position, ref vertex1, out distance);

            // 座標と３角形（１面）の頂点との距離。
            float triangleU;
            Vector3.Dot(ref distance, ref directionCrossEdge2, out triangleU);
            triangleU *= inverse; // 割合として出力。

            // この時点で交差がなかったらnullを返す。
            if (triangleU < 0f || triangleU > 1.0f)
            {
                result = null;
                return;
            }

            // レイの始点と距離ベクトルの外積。
            Vector3 distanceCrossEdge1;
            Vector3.Cross(ref distance, ref edge1, out distanceCrossEdge1);

            // 衝突判定の真偽値として、割合を求める。
            float triangleV;
            Vector3.Dot(ref ray.Direction, ref distanceCrossEdge1, out triangleV);
            triangleV *= inverse;

            // この時点で交差がなかったらnullを返す。
            if (triangleV < 0f || triangleU + triangleV > 1.0f)
            {
                result = null;
                return;
            }

            // レイの距離ベクトルと距離ベクトルの外積の長さ。
            float rayDist;
            Vector3.Dot(ref edge2, ref distanceCrossEdge1, out rayDist);
            rayDist *= inverse;

            // この時点で交差がなかったらnullを返す。
            if (rayDist < 0f)
            {
                result = null;
                return;
            }


            // とりあえず法線だけ（探す角度によって☆入るの逆転するのが嫌だからこの方式でやる）
            _normal = Vector3.Normalize(Vector3.Cross(edge2, edge1));

            // 正式に交差していたならば、レイの距離ベクトルと距離ベクトルの外積の長さを格納する。
            result = rayDist;
        }
    }
}
