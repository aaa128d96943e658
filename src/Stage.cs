/*
 * Holds the parts of the current stage and the layered background around it, and answers ray and
 * pickup queries against those parts. CreateStage only records a stage id and raises IsCreate.
 * SetStage later clears the list and runs the stage builder, and AddParts, AddFrame and
 * SetStartPoint fill the parts and start point. While IsCreate is clear, Update advances parts,
 * coin effects, hints and the background. HitCheckUnder and HitCheck return the nearest ray hit,
 * while CheckIsGetItem and SubItem count coins down to the game-clear sequence. One flag byte
 * stores several booleans, and bgType selects one of four background modes that ChangeBgType
 * cycles through.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;

using Xclna.Xna.Animation;

namespace Ninja360
{
    class Stage
    {
        // リスト
        private List<PartsBase> objList;

        /// <summary>
        /// Start position and rotation come from SetStartPoint, and cpPos and cpRot are the same
        /// for the CheckPoint part. The restart getters choose between the two by IsCheck.
        /// </summary>
        private Vector3 sPos;
        private float sRot;
        private Vector3 cpPos;
        private float cpRot;
        /// <summary>
        /// Counts the coins still to collect: AddParts adds one per item part and SubItem removes
        /// one, and reaching zero triggers game clear.
        /// </summary>
        private short itemNum;

        private ClearTimeManage ctm;

        /// <summary>
        /// createStageId records which id SetStage is building, so it can tell whether stageId
        /// changed while the builder ran.
        /// </summary>
        private StageID createStageId;
        private StageID stageId;

        private Hint hint;
        /// <summary>
        /// A fixed pool of 10 coin-pickup effects that AddGetKobanEffect reuses.
        /// </summary>
        private GetKobanEffect[] gke;

        private BackID back;
        private AsobiFacade asobi;

        /// <summary>
        /// A 3 by 3 grid with five depth layers of billboards, indexed [column, row, layer].
        /// </summary>
        private Billboard[,,] bg;
        private float lastSlope;

        // 背景の種類
        private byte bgType;

        // フラグ
        private byte flag;
        /// <summary>
        /// Each mask is a distinct power of two, so the seven booleans below share the flag byte
        /// without overlapping.
        /// </summary>
        private const byte maskIsInAsobi = 1;
        private const byte maskIsDrawHint = 2;
        private const byte maskIsDrawGhost = 4;
        private const byte maskIsCreate = 8;
        private const byte maskIsCheck = 16;
        private const byte maskIsUseIcon = 32;
        private const byte maskIsDrawAsobi = 64;

        /// <summary>
        /// シングルトンのインスタンス
        /// </summary>
        private static Stage stage;
        public static Stage GetInstance()
        {
            if (Stage.stage == null)
            {
                Stage.stage = new Stage();
            }
            return Stage.stage;
        }
        // コンストラクタ
        private Stage()
        {
            objList = new List<PartsBase>(1);
            objList.Clear();

            // 小判個数の初期化
            this.itemNum = 0;

            // 描画の指標となる変数の初期化
            this.IsCreate = false;
            this.createStageId = StageID.NoStage;
            this.stageId = StageID.NoStage;

            // クリアタイムの管理
            ctm = ClearTimeManage.GetInstance();

            // 小判エフェクトのセット
            this.gke = new GetKobanEffect[10];
            for (int i = 0; i < this.gke.Length; i++)
            {
                this.gke[i] = new GetKobanEffect();
            }

            // ヒント
            this.hint = Hint.GetInstance();

            // 遊び処理クラスの初期化
            this.asobi = AsobiFacade.GetInstance();
            this.IsInAsobi = false;
            this.IsDrawHint = false;
            this.IsDrawGhost = false;

            // 背景
            bg = new Billboard[3,3,5];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        // Layer k uses texture number 5 - k and sits at Z = -300 - 300k, which
                        // puts layer 0 at -300 and layer 4 at -1500. Columns and rows sit at
                        // -2000, 0 and 2000 on X and Y.
                        bg[i,j,k] = new Billboard((TextureName)(5-k));
                        bg[i, j, k].PosX = 2000*i - 2000;
                        bg[i, j, k].PosY = 2000*j - 2000;
                        bg[i, j, k].PosZ = -300-300*k;
                        bg[i, j, k].SclX = 20;
                        bg[i, j, k].SclY = 20;
                        bg[i, j, k].SclZ = 1;
                    }
                }
            }

            // IsDrawGhost ends up true, because it is set again after the background is built.
            this.IsDrawGhost = true;

            this.lastSlope = 0;

            this.bgType = 0;
        }

        /// <summary>
        /// 再描画
        /// </summary>
        public void ResetStage()
        {
            // パーツリストのリセット
            this.objList.Clear();
            // 小判個数のカウント
            this.itemNum = 0;

            // ヒントのリセット
            this.hint.Reset();
            // チェックポイントを取ったかどうか
            this.IsCheck = false;
            // 過去の傾き
            this.lastSlope = 0;

            // The slope angle is zeroed along with the rest, so a rebuilt stage starts from angle
            // 0.
            Slope.GetInstance().SetAngle(0);
        }

        public void ResetAsobi()
        {
            this.asobi.Reset();
        }

        /// <summary>
        /// Each background id sets a texture range counting down by layer, an opacity and a tint,
        /// and resets rotation and grid X/Y. Ids with no case leave the billboards unchanged.
        /// </summary>
        public void ResetBg(BackID _back)
        {
            switch(_back)
            {
                case BackID.Jounai:
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                this.bg[i, j, k].SetUseTexture((TextureName)(5 - k));
                                this.bg[i, j, k].Alpha = 0.9999f;
                                this.bg[i, j, k].RotZ = 0;
                                this.bg[i, j, k].ModelColor = new Vector3(0.85f);
                                this.bg[i, j, k].PosX = 2000 * i - 2000;
                                this.bg[i, j, k].PosY = 2000 * j - 2000;
                            }
                        }
                    }
                    break;
                case BackID.Shiro:
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                this.bg[i, j, k].SetUseTexture((TextureName)(10 - k));
                                this.bg[i, j, k].Alpha = 0.9999f;
                                this.bg[i, j, k].ModelColor = new Vector3(0.9f);
                                this.bg[i, j, k].RotZ = 0;
                                // In even columns (0 and 2), layers 1 to 3 are swapped for the
                                // BgStage2 R textures, so these columns differ from the middle
                                // one.
                                if (i % 2 == 0)
                                {
                                    if (k == 1) this.bg[i, j, k].SetUseTexture(TextureName.BgStage2_4R);
                                    else if (k == 2) this.bg[i, j, k].SetUseTexture(TextureName.BgStage2_3R);
                                    else if (k == 3) this.bg[i, j, k].SetUseTexture(TextureName.BgStage2_2R);
                                }
                                this.bg[i, j, k].PosX = 2000 * i - 2000;
                                this.bg[i, j, k].PosY = 2000 * j - 2000;
                            }
                        }
                    }
                    break;
                case BackID.Kouyou:
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                this.bg[i, j, k].SetUseTexture((TextureName)(17 - k));
                                // The farthest layer, k = 4, is made fully transparent here, so
                                // only four layers show.
                                if(k < 4) this.bg[i, j, k].Alpha = 0.9999f;
                                else this.bg[i, j, k].Alpha = 0;
                                this.bg[i, j, k].RotZ = 0;
                                this.bg[i, j, k].ModelColor = new Vector3(0.7f);
                                this.bg[i, j, k].PosX = 2000 * i - 2000;
                                this.bg[i, j, k].PosY = 2000 * j - 2000;
                            }
                        }
                    }
                    break;
                case BackID.Chikurin:
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                this.bg[i, j, k].SetUseTexture((TextureName)(22 - k));
                                this.bg[i, j, k].Alpha = 0.9999f;
                                this.bg[i, j, k].RotZ = 0;
                                this.bg[i, j, k].ModelColor = new Vector3(0.75f);
                                this.bg[i, j, k].PosX = 2000 * i - 2000;
                                this.bg[i, j, k].PosY = 2000 * j - 2000;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// パーツを追加
        /// </summary>
        /// <param name="_id">パーツの番号(--create.cs参照)</param>
        /// <param name="_posx">配置のx座標</param>
        /// <param name="_posy">配置のy座標</param>
        /// <param name="_sclx">拡大率のx(/100で使う)初期100 = 1倍</param>
        /// <param name="_scly">拡大率のy(/100で使う)初期100 = 1倍</param>
        /// <param name="_rot">回転値</param>
        /// <param name="_action">オブジェクトのアクション(PartsActionType参照)</param>
        /// <param name="_speed">速度(peed/100) 速いほど進むので100以上でスロー</param>
        public void AddParts(int _id,int _posx,int _posy,int _sclx,int _scly,int _rot,int _action,int _speed)
        {
            // アイテム
            if (_id == (int)PartsNormalID.Item1)
            {
                // Scale arguments are percentages, so 100 becomes 1.0 and 250 becomes 2.5; Z scale
                // is fixed at 0.1 and the part lies at Z = 0. Item parts always use the Item
                // action whatever _action is, and they also raise the StageTime coin count and
                // register with the hint.
                this.itemNum++;
                PartsBase pb = new PartsItem();
                pb.Setting(new Vector3(_posx, _posy, 0), new Vector3(0, 0, _rot), new Vector3(_sclx * 0.01f, _scly * 0.01f, 0.1f), PartsActionType.Item, _speed);
                objList.Add(pb);

                StageTime.GetInstance().AddKobanNum();
                this.hint.AddKoban(new Vector3(_posx, _posy, 0));
            }
            // エンド
            else if (_id == (int)PartsNormalID.CheckPoint)
            {
                // This position and rotation are what GetRestartPosition and GetRestartRotation
                // return once IsCheck is set.
                this.cpPos.X = _posx;
                this.cpPos.Y = _posy;
                this.cpPos.Z = 0;
                this.cpRot = _rot;

                PartsBase pb = new CheckPoint();
                pb.Setting(new Vector3(_posx, _posy, 0), new Vector3(0, 0, _rot), new Vector3(_sclx * 0.01f, _scly * 0.01f, 0.1f), (PartsActionType)_action, _speed);
                objList.Add(pb);
            }
            else
            {
                // Any other id is cast straight to PartsNormalID.
                PartsBase pb = new PartsNormal((PartsNormalID)_id);
                pb.Setting(new Vector3(_posx, _posy, 0), new Vector3(0, 0, _rot), new Vector3(_sclx * 0.01f, _scly * 0.01f, 0.1f), (PartsActionType)_action, _speed);
                objList.Add(pb);
            }

        }

        /// <summary>
        /// 画面わくを追加
        /// </summary>
        /// <param name="_n">枠の番号</param>
        public void AddFrame(int _n)
        {
            // Frames are placed at the origin with scale 0.1 and no Setting call.
            PartsBase pb = new PartsFrame(_n);
            pb.SclX = 0.1f;
            pb.SclY = 0.1f;
            pb.SclZ = 0.1f;
            pb.Position = Vector3.Zero;
            objList.Add(pb);
        }

        /// <summary>
        /// ステージのパーツを作る
        /// </summary>
        public void SetStage(GameTime gameTime)
        {
            // 作成中ならば
            if (IsCreate)
            {
                // 作成するステージを作成中ステージ番号とする
                this.createStageId = this.stageId;

                // 作成
                ResetStage();
                // The list is cleared before this check, so asking for NoStage empties the stage
                // and ends creation.
                if (this.stageId == StageID.NoStage)
                {
                    this.IsCreate = false;
                    return;
                }
                else
                {
                    // The StageTime coin count is zeroed before the builder runs, because each
                    // item part added raises it again.
                    StageTime.GetInstance().ResetKobanNum();
                    Ninja360.CreateStage.Create(StageManage.GetStageName(this.stageId));
                    // If stageId changed while the builder ran, IsCreate stays set and the next
                    // SetStage call rebuilds with the newer id.
                    if (this.createStageId == this.stageId)
                    {
                        this.IsCreate = false;
                        return;
                    }
                    else this.IsCreate = true;
                }
            }
        }

        /// <summary>
        /// ステージの生成のフラグを立てる
        /// </summary>
        public void CreateStage(StageID _stageId)
        {
            // Only records the request; nothing is built until SetStage sees IsCreate.
            this.stageId = _stageId;
            this.IsCreate = true;
        }

        /// <summary>
        /// リトライ処理
        /// </summary>
        public void Retry()
        {
            // While a build is pending this does nothing; otherwise it asks for a rebuild of the
            // current stage id.
            if (!this.IsCreate)
            {
                CreateStage(this.stageId);
            }
        }

        /// <summary>
        /// アップデート
        /// </summary>
        public void Update()
        {
            // All updating, the background included, is skipped while IsCreate is set.
            if (!this.IsCreate)
            {
                // パーツの数だけループ
                if (objList.Count > 0)
                {
                    //リストの中身を全部アップデートする
                    for (int i = 0; i < objList.Count; i++)
                    {
                        // アップデート
                        objList[i].Update();
                        // もし今回収されたものならヒントにも送る
                        if (objList[i].IsItem && objList[i].IsUse) this.hint.AddKoban(objList[i].Position);
                    }
                }

                // エフェクトのアップデート
                for (int i = 0; i < this.gke.Length; i++)
                {
                    if (this.gke[i].IsUse) this.gke[i].Update();
                }

                this.hint.Update();

                // Mode 0 turns each billboard in place by the negated slope angle. Mode 1 instead
                // moves billboard positions around the Z axis by the angle added this step and
                // keeps their depth. Modes 2 and 3 leave the background alone.
                if (bgType == 0)
                {
                    // While IsInAsobi is set, AddAsobi is called with the current back id on every
                    // update.
                    if (IsInAsobi) asobi.AddAsobi(this.back);
                    this.asobi.Update();

                    float angle = Slope.GetInstance().GetAngle();

                    // 遊び処理
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                this.bg[i, j, k].RotZ = -angle;
                            }
                        }
                    }
                }
                else if(bgType == 1)
                {
                    if (IsInAsobi) asobi.AddAsobiNoRotate(this.back);
                    this.asobi.UpdateNoRotate();

                    float angle = MathHelper.ToRadians(Slope.GetInstance().GetAddAngle());

                    // 遊び処理
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                float z = this.bg[i, j, k].PosZ;
                                this.bg[i, j, k].Position = Vector3.Transform(this.bg[i, j, k].Position-Vector3.Zero, Matrix.CreateRotationZ(angle));
                                this.bg[i, j, k].PosZ = z;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 当り判定(下)
        /// </summary>
        public float? HitCheckUnder(Vector3 _pos, Vector3 _dir, out Vector3 _n, out PartsBase _pb)
        {
            // When nothing is hit, the normal stays Up, the part stays null, and the distance
            // returned stays at its start value of 10000 rather than null.
            _n = Vector3.Up;
            _pb = null;

            float? range = null;
            float? minrange = 10000;
            Vector3 n;
            // リスト数だけチェック
            for (int i = 1; i < objList.Count; i++)
            {
                // OBB含めて1反射にする影響で、CheckPointは判定を全判定からは省く
                if (!objList[i].IsItem && !objList[i].IsCheckPoint)
                {
                    // パーツのタイプによって処理を分ける
                    switch (objList[i].ActionType)
                    {
                        // その他いろんな種類になったら処理を足す
                        default:
                            // モデルの全メッシュの当り判定を取る
                            range = MyRay.GetIsHitRay(_pos, _dir, out n, objList[i].ComputeMatrix(), objList[i].RotZ, objList[i].CollisionModel);
                            // 当たっており、最短距離なら登録
                            if (range != null && minrange.Value > range.Value)
                            {
                                // A hit replaces the result only when strictly nearer, so on equal
                                // distances the earlier part in the list wins.
                                minrange = range;
                                _n = n;
                                _pb = objList[i];
                            }
                            break;
                    }
                }
            }

            // Beyond a radius of 940 from the origin the ray result is overridden: the part at
            // index 0, which the loop skips, is reported with distance 1. For example, a position
            // at (1000, 0, 0) has squared length 1,000,000, which is above 883,600.
            if ((_pos - Vector3.Zero).LengthSquared() > (940 * 940))
            {
                _pb = objList[0];
                return 1;
            }

            // あたっている反射距離を返す
            return minrange;
        }

        /// <summary>
        /// 当り判定(反射)
        /// </summary>
        public float? HitCheck(Vector3 _pos, Vector3 _dir, out Vector3 _n, out bool _isMiss)
        {
            // Unlike HitCheckUnder, this reports the hit part only through _isMiss. It is true
            // when the nearest part is marked IsOut or the position lies beyond radius 940.
            _n = Vector3.Up;

            PartsBase pb = null;
            float? range = null;
            float? minrange = 10000;
            Vector3 n;
            // リスト数だけチェック
            for (int i = 1; i < objList.Count; i++)
            {
                // OBB含めて1反射にする影響で、CheckPointは判定を全判定からは省く
                if (!objList[i].IsItem && !objList[i].IsCheckPoint)
                {
                    // パーツのタイプによって処理を分ける
                    switch (objList[i].ActionType)
                    {
                        // その他いろんな種類になったら処理を足す
                        default:
                            // モデルの全メッシュの当り判定を取る
                            range = MyRay.GetIsHitRay(_pos, _dir, out n, objList[i].ComputeMatrix(), objList[i].RotZ, objList[i].CollisionModel);
                            // 当たっており、最短距離なら登録
                            if (range != null && minrange.Value > range.Value)
                            {
                                minrange = range;
                                _n = n;
                                pb = objList[i];
                            }
                            break;
                    }
                }
            }

            if ((_pos - Vector3.Zero).LengthSquared() > (940 * 940))
            {
                // As in HitCheckUnder, a position beyond radius 940 returns distance 1, and here
                // it is also marked as a miss.
                pb = objList[0];
                _isMiss = true;
                return 1;
            }

            // あたっているかどうか
            if (pb != null)
            {
                // あたったものの判定が行けない箇所だったら
                if (pb.IsOut)
                {
                    _isMiss = true;
                }
                else
                {
                    _isMiss = false;
                }
            }
            else
            {
                // No hit counts as not missed, and the distance returned is then 10000.
                _isMiss = false;
            }

            // あたっている反射距離を返す
            return minrange;
        }

        /// <summary>
        /// アイテムの当たり判定(lightの時)
        /// </summary>
        public void CheckIsGetItem(Vector3 _pos)
        {
            // 個数
            // 遊んでる時は0個作るので個数-1回
            float range = 2500;
            // range is compared with the squared distance, so 2500 means within 50 units. Every
            // item in use inside that radius is collected, not just the nearest.
            for (int i = 1; i < objList.Count; i++)
            {
                if (objList[i].IsItem && objList[i].IsUse)
                {
                    // lightの時には付近のアイテムをとる
                    Vector3 v = _pos-objList[i].Position;
                    if (v.LengthSquared() < range)
                    {
                        objList[i].GetItem();
                    }
                }
                else if (objList[i].IsCheckPoint)
                {
                    Vector3 v = _pos - objList[i].Position;
                    if (v.LengthSquared() < range)
                    {
                        // Touching a checkpoint only sets IsCheck, and repeated contact keeps it
                        // set.
                        this.Check();
                    }
                }
            }
        }

        /// <summary>
        /// 3D描き
        /// </summary>
        public void Draw3D()
        {
            // The background is drawn only in modes 0 and 1, from layer 4 down to layer 0, which
            // with the Z layout means farthest first.
            if (bgType < 2)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        for (int k = 4; k >= 0; k--)
                        {
                            this.bg[i, j, k].Draw(false);
                        }
                    }
                }
            }

            // 作成中でないなら
            if (!IsCreate)
            {
                // アイコン描画
                if (this.IsUseIcon)
                {
                    // IsUseIcon, which ChangeBgType turns on in mode 3, draws parts with Draw2
                    // instead of Draw.
                    for (int i = 0; i < this.objList.Count; i++)
                    {
                        if (this.objList[i].IsUse) this.objList[i].Draw2();
                    }

                }
                // 非アイコン描画
                else
                {
                    for (int i = 0; i < this.objList.Count; i++)
                    {
                        if (this.objList[i].IsUse) this.objList[i].Draw();
                    }
                }
            }

            // 小判エフェクト
            for (int i = 0; i < this.gke.Length; i++)
            {
                if (this.gke[i].IsUse) this.gke[i].Draw3D();
            }

            // Asobi items are drawn last, and only in the modes that also drew billboards.
            if ((bgType < 2) && IsDrawAsobi) this.asobi.Draw();
        }

        /// <summary>
        /// 3D描き(2おうごめ)
        /// </summary>
        public void Draw3D_2()
        {
            // 作成中でないなら
            if (!IsCreate)
            {
                    // A second pass that always uses Draw, whatever IsUseIcon says.
                    for (int i = 0; i < this.objList.Count; i++)
                    {
                        if (this.objList[i].IsUse) this.objList[i].Draw();
                    }
            }
        }

        public void Draw2DAfter()
        {
            if (IsDrawHint) this.hint.Draw2D();
        }

        /// <summary>
        /// 初期位置取得
        /// </summary>
        public Vector3 GetRestartPosition()
        {
            // Before any checkpoint is taken, or after ResetStage or SetStartPoint clears IsCheck,
            // restarting uses the start point.
            if(this.IsCheck)
            {
                return this.cpPos;
            }
            else
            {
                 return this.sPos;
            }
        }

        /// <summary>
        /// 初期回転取得
        /// </summary>
        public float GetRestartRotation()
        {
            if(this.IsCheck)
            {
                return this.cpRot;
            }
            else
            {
                return this.sRot;
            }
        }

        /// <summary>
        /// 初期位置のセット
        /// </summary>
        public void SetStartPoint(int _x, int _y)
        {
            this.sPos.X = _x;
            this.sPos.Y = _y;
            this.sPos.Z = 0;
            // The start rotation is always 0, and setting a start point clears the checkpoint
            // flag.
            this.sRot = 0;
            IsCheck = false;
        }

        /// <summary>
        /// チェックポイントを取ったらこれする
        /// </summary>
        public void Check()
        {
            this.IsCheck = true;
        }

        /// <summary>
        /// 指定の名前の場所のアイテム個数を減らす
        /// </summary>
        public void SubItem(Vector3 _kPos, float _kRotZ)
        {
            // Every coin plays the sound, lowers the StageTime count and shows the effect, the
            // last one included. The clear sequence below runs once the count reaches zero or
            // less, and the count is clamped to 0.
            itemNum--;

            Sound.GetObject().PlaySE(SeID.GetItem);

            StageTime.GetInstance().SubKobanNum();

            AddGetKobanEffect(_kPos, _kRotZ);

            // 全部とったら
            if(this.itemNum <= 0)
            {
                itemNum = 0;

                // プレイヤーの設定
                GameMain.GetInstance().ResetGameSpeed();
                Player.GetInstance().ActionFacade.IsGameClear = true;
                // Character.Restart only adds away-smoke at the character's position; with
                // IsGameClear set just before, Character.Draw hides the model.
                Character.GetInstance().Restart();

                StageTime.GetInstance().Stop();
                Ghost.GetInstance().Stop();
                InputRecord.GetInstance().Stop();
            }
        }

        /// <summary>
        /// 小判取得エフェクト追加
        /// </summary>
        private void AddGetKobanEffect(Vector3 _kPos, float _kRotZ)
        {
            // The first free slot of the ten is used; if every slot is busy, the effect is not
            // shown.
            for (int i = 0; i < this.gke.Length; i++)
            {
                if (!this.gke[i].IsUse)
                {
                    this.gke[i].Setting(_kPos, _kRotZ);
                    return;
                }
            }
        }

        public void RetryAsobi()
        {
            // Asobi is reset on retry only outside mode 0.
            if (bgType != 0) this.asobi.Reset();
        }

        public void ChangeBgType()
        {
            // Modes cycle 0, 1, 2, 3 and back to 0, except that mode 2 may return straight to 0.
            if (bgType == 0)
            {
                // Leaving mode 0 folds the current slope angle into billboard positions and zeroes
                // each billboard's own rotation, so mode 1 goes on from rotated positions.
                float angle = MathHelper.ToRadians(Slope.GetInstance().GetAngle());

                // 遊び処理
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        for (int k = 0; k < 5; k++)
                        {
                            float z = this.bg[i, j, k].PosZ;
                            this.bg[i, j, k].Position = Vector3.Transform(this.bg[i, j, k].Position - Vector3.Zero, Matrix.CreateRotationZ(angle));
                            this.bg[i, j, k].PosZ = z;
                            this.bg[i, j, k].RotZ = 0;
                        }
                    }
                }
                bgType = 1;
            }
            else if (bgType == 1)
            {
                bgType = 2;
            }
            else if (bgType == 2)
            {
                // Mode 3 is entered only when a gamer is signed in on the pad in use; otherwise
                // the cycle goes back to mode 0.
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MyGamePad.Index] != null)
                {
                    bgType = 3;
                    IsUseIcon = true;
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                // Returning to mode 0 puts the grid back at its original X/Y
                                // spacing and resets Asobi.
                                this.bg[i, j, k].PosX = 2000 * i - 2000;
                                this.bg[i, j, k].PosY = 2000 * j - 2000;
                            }
                        }
                    }
                    bgType = 0;
                    this.asobi.Reset();
                }
            }
            else if (bgType == 3)
            {
                // 遊び処理
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        for (int k = 0; k < 5; k++)
                        {
                            this.bg[i, j, k].PosX = 2000 * i - 2000;
                            this.bg[i, j, k].PosY = 2000 * j - 2000;
                        }
                    }
                }
                // Leaving mode 3 turns icon drawing back off.
                IsUseIcon = false;
                bgType = 0;
                this.asobi.Reset();
            }
        }

        public StageID NowStageID
        {
            // Returns the most recently requested id, which can differ from the built stage while
            // IsCreate is set.
            get { return this.stageId; }
        }

        public BackID Back
        {
            // Write-only; Update passes this value to AsobiFacade while IsInAsobi is set.
            set { this.back = value; }
        }

        public bool IsInAsobi
        {
            // Each boolean below reads and writes its own mask of the flag byte through the Flag
            // helpers.
            get { return Flag.GetFlag(this.flag, maskIsInAsobi); }
            set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsInAsobi);
                else Flag.FlagOff(ref this.flag, maskIsInAsobi);
            }
        }

        public bool IsDrawHint
        {
            get { return Flag.GetFlag(this.flag, maskIsDrawHint); }
            set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsDrawHint);
                else Flag.FlagOff(ref this.flag, maskIsDrawHint);
            }
        }

        public bool IsDrawGhost
        {
            get { return Flag.GetFlag(this.flag, maskIsDrawGhost); }
            set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsDrawGhost);
                else Flag.FlagOff(ref this.flag, maskIsDrawGhost);
            }
        }

        public bool IsCreate
        {
            get { return Flag.GetFlag(this.flag, maskIsCreate); }
            // IsCreate, IsCheck and IsUseIcon can be changed only from inside Stage.
            private set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsCreate);
                else Flag.FlagOff(ref this.flag, maskIsCreate);
            }
        }

        public bool IsCheck
        {
            get { return Flag.GetFlag(this.flag, maskIsCheck); }
            private set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsCheck);
                else Flag.FlagOff(ref this.flag, maskIsCheck);
            }
        }

        public bool IsUseIcon
        {
            get { return Flag.GetFlag(this.flag, maskIsUseIcon); }
            private set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsUseIcon);
                else Flag.FlagOff(ref this.flag, maskIsUseIcon);
            }
        }

        public bool IsDrawAsobi
        {
            get { return Flag.GetFlag(this.flag, maskIsDrawAsobi); }
            set
            {
                if (value) Flag.FlagOn(ref this.flag, maskIsDrawAsobi);
                else Flag.FlagOff(ref this.flag, maskIsDrawAsobi);
            }
        }
    }
}
