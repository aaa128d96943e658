/*
 * Drives the player character each frame as a singleton: Update reads the pad live and logs it to
 * InputRecord, UpdateReplay takes recorded input instead, and both pass the stick and A-button
 * values to Move unless a respawn or the stage-clear sequence is running. Move turns stick input
 * into horizontal speed along the current slope and runs a jump/fall state machine. It then
 * resolves collisions with Stage probes below, right, left and above the character, and finally
 * picks the animation and model yaw. The up and right vectors come from the angle held by Slope,
 * so landing on a surface or clinging to a wall rotates the character's frame of reference.
 * Character state lives in bits of one ushort exposed as properties; falling into a hole sets
 * IsRestart, after which Resume steps through a three-stage respawn.
 */
using System;
using Microsoft.Xna.Framework;


namespace Ninja360
{
    /// <summary>
    /// キーの入力状態を取得し、移動速度を決めるクラス
    /// モデル自身の向きの編集もここで行う
    /// </summary>
    class ActionFacade
    {
        // シングルトンパターン（ひとつしか作ってはいけないクラス）

        // フィールド（クラスの持っている数値や型）
        Slope slope;            // 傾斜管理クラス
        /// <summary>
        /// Direction opposite gravity: Up rotated about Z by the Slope angle, recomputed at the
        /// start of each update path.
        /// </summary>
        Vector3 upVector;                // 自身の上を向くベクトル
        /// <summary>
        /// Horizontal movement axis, recomputed in Move as Cross(Forward, upVector), so it lies in
        /// the XY plane at right angles to upVector; positive moveSpeed moves along it.
        /// </summary>
        Vector3 rightVector;             // 自身の境目から見た右側のベクトル
        Vector3 moveVector;              // 自身の進行方向を向く
        /// <summary>
        /// Signed speed along rightVector in units per frame: positive is right, negative left.
        /// Stick input caps it at 4 times the deflection, while a wall kick sets it directly.
        /// </summary>
        float moveSpeed;        // 左右移動速度
        /// <summary>
        /// Signed vertical speed along upVector: positive while rising, negative while falling,
        /// clamped at -MaxFallSpeed in the fall branch.
        /// </summary>
        float jumpSpeed;        // ジャンプ速度
        Vector3 lastPosition;            // 前回のキャラクターの位置
        /// <summary>
        /// Multiplied by the stick deflection to give the speed cap, so a full stick allows 4 units
        /// per frame and a half stick 2.
        /// </summary>
        const byte MaxSpeed = 4;    // マックススピード
        Vector3 lastNormal;              // １フレーム前の足場の法線ベクトル

        /// <summary>
        /// Stage of the respawn stepped by Resume (0 hidden, 1 moved to the start point, 2
        /// reappearing); the clear sequence in Update and UpdateReplay acts only in stage 0.
        /// </summary>
        byte restartState;      // 再スタートのパターンを管理する

        /// <summary>
        /// Platform reported by the last downward probe in Move; UpdateStage passes the player to
        /// it only while IsLanding, and each respawn path clears it.
        /// </summary>
        PartsBase pb;           // 最後に乗っている足場

        /// <summary>
        /// Model yaw in degrees, eased by 10 per frame toward +90 when RotDir is set and toward -90
        /// otherwise, then sent to Character.SetRotY.
        /// </summary>
        float modelRot;         // モデルの回転値

        /// <summary>
        /// Position at the start of the current update, taken before Move changes anything; moveDir
        /// is measured from it.
        /// </summary>
        Vector3 lastPos;        // キャラの前フレームのいた位置
        /// <summary>
        /// Displacement over the last Move call, exposed as MoveDirection; frames that end in a
        /// respawn return before it is written, so it keeps its previous value.
        /// </summary>
        Vector3 moveDir;        // キャラの移動方向

        /// <summary>
        /// Per-frame speed gain, scaled by stick deflection; in the air it is multiplied by 0.8.
        /// </summary>
        const float MoveAcceleration = 0.3f;    // 横移動速度
        /// <summary>
        /// Factor applied to moveSpeed each frame without horizontal input: from 4, the speed drops
        /// under 0.01 and snaps to zero after 17 frames.
        /// </summary>
        const float MoveDecelerate = 0.7f;  // 横移動減衰量

        /// <summary>
        /// Lower bound for jumpSpeed (as -10) and the instant speed of a stick-down fast fall; the
        /// same value is also the per-frame yaw step for modelRot.
        /// </summary>
        const float MaxFallSpeed = 10.0f;   // 最大落下速度
        /// <summary>
        /// Upward speed at the start of a ground jump; wall kicks use 8 instead.
        /// </summary>
        const float JumpStartSpeed = 7.0f;  // ジャンプの初速度
        /// <summary>
        /// Per-frame loss of rising speed, reduced to 0.21 while A stays held, so a held jump from
        /// 7 rises for about 34 frames.
        /// </summary>
        const float JumpDecelerate = 0.3f;  // ジャンプの速度現象量
        const float FallDecelerate = 0.3f;  // 落下の速度現象量


        /// <summary>
        /// Base horizontal speed of a wall kick, directed away from the wall and adjusted by the
        /// stick.
        /// </summary>
        const float WallKickSpeed = 5.0f;   // 壁のけりスピード

        /// <summary>
        /// Frame counter shared by the clear sequence and Resume; Resume zeroes it at each stage
        /// change.
        /// </summary>
        byte restartTimeCount;  // リスタート用タイマー
        /// <summary>
        /// Frames since landing, capped at 100; below 46 the landing animation plays, and
        /// horizontal input sets it to 100 to skip that animation.
        /// </summary>
        int landTime;
        /// <summary>
        /// Frames since a jump or wall kick began, counted only off the wall; after 15 frames it is
        /// pinned at 20 and the rising animation gives way to Jumping.
        /// </summary>
        int jumpTime;

        /// <summary>
        /// Idle frame counter that alternates the Stand and Around animations while standing still.
        /// </summary>
        short waitTime;

        /// <summary>
        /// Fixed falling speed of the glide started by holding A during a fall.
        /// </summary>
        const float SlowFallSpeed = 2.0f;   // ゆっくり落ちるスピード

        /// <summary>
        /// Bit set behind the Is... and RotDir properties; each property uses its own power of two,
        /// from 1 for IsGameClear up to 1024 for IsInputLastA.
        /// </summary>
        ushort flag;    // フラグをまとめて管理

        /// <summary>
        /// Sole instance, created lazily by GetInstance.
        /// </summary>
        static ActionFacade actionFacade;   // シングルトン用のフィールド


        /// <summary>
        /// シングルトン用のメソッド（ひとつしか作ってはいけないクラス用の決まり事）
        /// </summary>
        public static ActionFacade GetInstance()
        {
            // Created on the first call; every later call returns that same object, so all callers
            // share its state.
            if (actionFacade == null)
            {
                actionFacade = new ActionFacade();
            }

            return actionFacade;
        }




        /// <summary>
        /// コンストラクタのみprivateなってる
        /// ひとつしかインスタンスを作らないようにしてる
        /// </summary>
        private ActionFacade()
        {
            // Starts upright with no speed, facing right (modelRot 90) and with all flag bits
            // clear; Slope comes from Slope.GetInstance.
            slope = Slope.GetInstance();
            upVector = lastNormal = Vector3.Up;
            rightVector = Vector3.Right;
            moveVector = Vector3.Right;
            moveSpeed = jumpSpeed = 0.0f;
            lastPosition = Vector3.Zero;
            pb = null;
            restartTimeCount = 0;

            restartState = 0;
            waitTime = 0;
            jumpTime = 0;
            landTime = 0;
            modelRot = 90.0f;
            flag = 0;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="_pad">キャラ１のパッド情報</param>
        /// <param name="_obj">キャラ１のデータ</param>
        public void Update( MyGamePad _pad,MyModel _obj )
        {
            // Taken before any movement so that moveDir covers this whole frame.
            lastPos = _obj.Position;

            //移動と回転
            short lx = (short)(_pad.GetStickLevel( PadStick.LeftX ) * 100.0f);
            // Both stick axes are truncated to whole hundredths in shorts (0.537 becomes 53). Move
            // gets these truncated values times 0.01, so live play moves with the same numbers
            // that are handed to InputRecord.
            short ly = (short)(_pad.GetStickLevel( PadStick.LeftY ) * 100.0f);
            bool isNowA = _pad.GetButtonPress( PadButton.A );


            // Logged on every frame, including during a respawn or the clear sequence, before
            // either is checked.
            InputRecord.GetInstance().AddInput( lx, ly, isNowA );



            // Normal play runs only when neither a respawn nor the clear sequence is active; in
            // both other cases no input reaches Move.
            if( !IsRestart && !IsGameClear )
            {
                Move( _obj,lx * 0.01f,ly * 0.01f,isNowA,IsInputLastA );

                // Saved after Move so the next frame sees a fresh press as A down now and up
                // before. It is not written during respawn or clear, so its last value carries
                // over.
                IsInputLastA = isNowA;
            }
            else
            {
                if( IsGameClear )
                {
                    // While cleared the character stands still, but upVector is still derived from
                    // the slope and Slope.Update keeps running.
                    upVector = Vector3.Transform( Vector3.Up, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) );

                    Character.GetInstance().SetAnime( CharaAnimeID.Stand );

                    restartTimeCount++;
                    slope.Update();

                    switch( restartState )
                    {
                        case 0:
                            // After more than 80 frames of the clear pose the game state switches
                            // to Clear and the menu starts its clear animation.
                            if( restartTimeCount > 80 )
                            {
                                GameState.GetInstance().SetState( State.Clear );

                                // メニューシーンにクリア画面に移行する
                                MenuFacade.GetInstance().SetState( MenuState.LeafInAnimeClear );
                                Leaf.GetInstance().ResetIn();
                            }
                            break;
                    }
                }
                else
                {
                    // Respawn in progress: Resume advances it and no input is applied.
                    Resume( _obj );
                }
            }
        }

        /// <summary>
        /// リプレイ時の更新処理
        /// </summary>
        /// <param name="_obj">キャラ１のデータ</param>
        public void UpdateReplay( MyModel _obj )
        {
            // Taken before any movement, as in Update, so moveDir covers the replayed frame.
            lastPos = _obj.Position;

            //移動と回転
            InputRecord instance = InputRecord.GetInstance();

            // Replay takes the stick and A states from InputRecord rather than the pad, and
            // nothing is recorded on this path.
            float lx = instance.GetNowLx();
            float ly = instance.GetNowLy();
            bool isNowA = instance.GetNowA();
            // The previous A state also comes from the recording, because IsInputLastA is written
            // only by Update.
            bool isLastA = instance.GetLastA();


            if( !IsRestart && !IsGameClear )
            {
                Move( _obj,lx,ly,isNowA,isLastA );
            }
            else
            {
                if( IsGameClear )
                {
                    upVector = Vector3.Transform( Vector3.Up, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) );

                    Character.GetInstance().SetAnime( CharaAnimeID.Stand );

                    restartTimeCount++;
                    slope.Update();

                    switch( restartState )
                    {
                        case 0:
                            if( restartTimeCount > 80 )
                            {
                                // In replay, a technique stage ends in the tutorial-to-select menu
                                // transition with state Miss and a GameOver reset, instead of the
                                // clear screen.
                                if( StageSelect.GetInstance().IsTechnique )
                                {
                                    // チュートリアル
                                    Leaf.GetInstance().ResetIn();
                                    GameState.GetInstance().SetState( State.Miss );
                                    GameOver.GetInstance().Reset();
                                    MenuFacade.GetInstance().SetState( MenuState.LeafInAnimeTutorialToSelect2 );
                                }
                                else
                                {
                                    GameState.GetInstance().SetState( State.Clear );

                                    // メニューシーンにクリア画面に移行する
                                    MenuFacade.GetInstance().SetState( MenuState.LeafInAnimeClear );
                                    Leaf.GetInstance().ResetIn();
                                }
                            }
                            break;
                    }
                }
                else
                {
                    Resume( _obj );
                }
            }
        }

        /// <summary>
        /// カウントダウン時の更新処理
        /// </summary>
        /// <param name="_obj">キャラ１のデータ</param>
        public void UpdateCountDown( MyModel _obj )
        {
            // During the countdown the character does not move; only upVector and the model roll
            // follow the slope.
            lastPos = _obj.Position;

            upVector = Vector3.Transform( Vector3.Up, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) );

            // RotZ gets the angle read before Slope.Update, the same reading upVector was built
            // from.
            _obj.RotZ = slope.GetAngle();

            slope.Update();
        }

        /// <summary>
        /// プレイヤー移動処理
        /// </summary>
        /// <param name="_obj"></param>
        /// <param name="_lsx"></param>
        /// <param name="_lsy"></param>
        /// <param name="_isNowA"></param>
        /// <param name="_isLastA"></param>
        private void Move( MyModel _obj,float _lsx, float _lsy, bool _isNowA,bool _isLastA )
        {
            // Work on a copy of the position; it is written back only near the end, so an early
            // return for a respawn leaves the model where it was.
            Vector3 pos = _obj.Position;

            // スティックの入力部分
            Vector2 stick = new Vector2( _lsx, _lsy );

            // upVector is Up rotated about Z by the slope angle, so 90 degrees gives (-1,0,0).
            // rightVector later becomes Cross(Forward, upVector), which for the unrotated Up is
            // (1,0,0).
            upVector = Vector3.Normalize( Vector3.Transform( Vector3.Up, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) ) );

            _obj.RotZ = slope.GetAngle();


            // Slope.Update runs after the angle was read, so this frame's vectors use the angle
            // from before the update; the landing and wall code below may set a new angle.
            slope.Update();

            // 右に入力中
            if( stick.X > 0.2f )
            {
                // In the air, acceleration is 80 percent of the ground rate: full right stick
                // gains 0.3 per frame on the ground and 0.24 in the air.
                if( IsJump || IsFall )
                {
                    moveSpeed += ( stick.X * MoveAcceleration * 0.8f );
                }
                else
                {
                    moveSpeed += ( stick.X * MoveAcceleration );
                }

                // The cap scales with deflection and also clips faster speed from a wall kick.
                // With full stick from rest on the ground, the cap of 4 is reached on the 14th
                // frame (0.3 × 14 = 4.2, clipped to 4).
                if( moveSpeed > ( stick.X * MaxSpeed ) )
                {

                    moveSpeed = stick.X * MaxSpeed;
                }



                // Turning right: modelRot will ease toward +90.
                RotDir = true;
            }
            // 左に入力中
            else if( stick.X < -0.2f )
            {
                if( IsJump || IsFall )
                {
                    moveSpeed += ( stick.X * MoveAcceleration * 0.8f );
                }
                else
                {
                    moveSpeed += ( stick.X * MoveAcceleration );
                }

                // Mirror of the right cap: a speed below stick.X × 4 is raised to it.
                if( moveSpeed < ( stick.X * MaxSpeed ) )
                {

                    moveSpeed = stick.X * MaxSpeed;
                }


                RotDir = false;
            }
            else
            {
                // 左右のスティックを念のため吹かしていない場合は減速させる
                moveSpeed *= MoveDecelerate;


                // Tiny leftover speeds are zeroed so the character comes to a full stop.
                if( moveSpeed < 0.01f && moveSpeed > -0.01f )
                {
                    moveSpeed = 0.0f;
                }
            }


            // 進行方向ベクトル
            rightVector = Vector3.Cross( Vector3.Forward, upVector );





            // 前回のキャラクターの位置を保存
            lastPosition = _obj.Position;



            // 位置を更新
            pos += ( rightVector * moveSpeed );




            ////////////////////////////////
            // ここから縦方向の判定部分　//
            ////////////////////////////////

            bool isUp = false;
            // Vertical state machine: landing, jumping and falling are checked in that order, so a
            // frame with both IsJump and IsFall set runs only the jump branch.
            if( IsLanding )
            {
                // 足場の上にいるとき

                // ジャンプに入ってないときでかつ
                if( !IsJump )
                {
                    // Standing on ground clears the glide flag.
                    IsSlowFall = false;

                    // A jump needs a press edge, A down this frame and up the last, so holding A
                    // does not repeat jumps.
                    if( _isNowA && !_isLastA )
                    {
                        // ジャンプ
                        Sound.GetObject().PlaySE( SeID.Jump );
                        jumpSpeed = JumpStartSpeed;
                        IsPressingA = true;
                        IsJump = true;

                        // Y軸増やして足場から浮かせる
                        pos += ( upVector * 15.0f );

                        // On flat ground the 15-unit lift raises the character from its 25-unit
                        // standing height to 40, beyond the 30-unit range of the floor probe
                        // below, so it is not snapped back down. isUp also blocks a wall kick on
                        // this frame.
                        isUp = true;
                        jumpTime = 0;
                    }
                }
            }
            else if( IsJump )
            {
                // Releasing A during the rise cuts the speed to at most 3, so a tap gives a
                // shorter jump.
                if( !_isNowA && IsPressingA )
                {
                    IsPressingA = false;

                    // もし入力してない５がジャンプの初速度より速かったら
                    if( jumpSpeed > 3.0f )
                    {
                        jumpSpeed = 3.0f;
                    }
                }

                // スティックを押しているかどうかで上がる速さを変える
                if( IsPressingA )
                {
                    // Holding A slows the loss of speed to 0.21 per frame.
                    jumpSpeed -= ( JumpDecelerate * 0.7f );
                }
                else
                {
                    jumpSpeed -= JumpDecelerate;
                }


                // Pushing the stick down by half or more turns the rise into a full-speed drop at
                // once.
                if( stick.Y <= -0.5f )
                {
                    jumpSpeed = -MaxFallSpeed;
                }

                // Once the speed turns negative the state passes from jump to fall; the position
                // still moves by this frame's speed.
                if( jumpSpeed < 0.0f )
                {
                    IsJump = false;
                    IsFall = true;
                }

                pos += ( upVector * jumpSpeed );

            }
            else if( IsFall )
            {
                // スティックの上を押していない場合は長い線を吐かない
                if( !IsPressingA )
                {
                    // A glide starts only if A was released at least once since the jump
                    // (IsPressingA false) and is now held; the falling speed is then capped at 2.
                    if( _isNowA )
                    {
                        if( jumpSpeed < -SlowFallSpeed )
                        {
                            jumpSpeed = -SlowFallSpeed;
                        }

                        IsSlowFall = true;

                        if( !IsWall )
                        {
                            Character.GetInstance().ChangeModel( true );
                        }
                    }
                    else
                    {
                        IsSlowFall = false;

                        if( !IsWall )
                        {
                            Character.GetInstance().ChangeModel( false );

                            // Off the wall, pushing the stick down by half or more drops at full
                            // speed.
                            if( stick.Y <= -0.5f )
                            {
                                jumpSpeed = -MaxFallSpeed;
                            }
                        }
                        else if( stick.Y <= -0.2f )
                        {
                            // On a wall, stick down slides faster: a full push gives -1 + (-3) =
                            // -4 before this frame's deceleration.
                            jumpSpeed = -1.0f + ( ( stick.Y * 3.0f ) );
                        }
                    }
                }
                else if( !_isNowA )
                {
                    // The A held since the jump began is cleared only by letting go; after that a
                    // new hold can start a glide.
                    IsPressingA = false;
                }


                // A glide holds a constant -2 per frame; otherwise the speed falls by 0.3 each
                // frame down to -10.
                if( IsSlowFall )
                {
                    jumpSpeed = -SlowFallSpeed;
                }
                else
                {
                    jumpSpeed -= JumpDecelerate;
                }

                // 最大落下速度制限
                if( jumpSpeed < -MaxFallSpeed )
                {
                    jumpSpeed = -MaxFallSpeed;
                }

                pos += ( upVector * jumpSpeed );
            }


            Vector3 hitNormal;

            //////////////////////////////
            // 足場に乗っているかどうか //
            //////////////////////////////

            // 地面まで下ろす（ゲームスタート時最初に通る）
            float? hit = Stage.GetInstance().HitCheckUnder( pos,-upVector,out hitNormal,out pb );


            // 足場の法線との角度差
            float underAngle = 0.0f;

            // Floor probe along -upVector; a null result means nothing below, and the landing
            // flags stay as they are.
            if( hit != null )
            {
                // 距離30.0未満なら
                if( hit < 30.0f )
                {
                    // プレイヤーが穴の中にいるかどうか
                    if( pb.IsOut )
                    {
                        // リスタート状態にする
                        IsRestart = true;
                        // Hole under the character: each respawn path in Move sets the same flags
                        // and zero speeds, then returns before the position or moveDir is written.
                        Character.GetInstance().Restart();
                        restartState = 0;
                        jumpSpeed = 0;
                        moveSpeed = 0;
                        IsLanding = true;
                        IsJump = false;
                        IsFall = true;

                        // 前回乗っていた足場を削除しておく
                        pb = null;
                        return;
                    }

                    // プレイヤーが乗っている足場とその足場から得た当たり判定、法線ベクトルの角度差を求める

                    Vector2 nowUpVector = new Vector2( upVector.X, upVector.Y );      // プレイヤーのУ軸の値のベクトル
                    Vector2 hitNormalVector = new Vector2( hitNormal.X, hitNormal.Y );       // プレイヤーのУ軸


                    // Both vectors are reduced to the XY plane and normalised, so their dot
                    // product is the cosine of the angle between the character's up and the
                    // surface normal.
                    nowUpVector.Normalize();
                    hitNormalVector.Normalize();

                    // 度数算出
                    float normalDegree = MathHelper.ToDegrees( (float)Math.Atan2( -hitNormal.X, hitNormal.Y ) );

                    // normalDegree, computed just above with atan2(-x, y), is the slope angle
                    // whose rotated Up equals the surface normal: a normal of (-1,0) gives 90, the
                    // same angle that turns Up into (-1,0,0).
                    Vector3 newPos = pos;


                    // 角度差算出し差
                    float shakaku = (float)Math.Acos( Vector2.Dot( nowUpVector,hitNormalVector ) );

                    // Rounding can push the dot product slightly past ±1, where Acos returns NaN;
                    // that case counts as no angle difference.
                    if( float.IsNaN( shakaku ) )
                    {
                        shakaku = 0.0f;
                    }




                    // A surface whose normal is more than 90 degrees from up is not stood on: the
                    // character is shifted along -upVector by 35 minus the distance (hit 20 shifts
                    // it 15) and starts falling from rest. Between 50 and 90 degrees the next
                    // branch is skipped too, and the state is left unchanged.
                    if( shakaku > MathHelper.ToRadians( 90.0f ) )
                    {
                        if( jumpSpeed > 0.0f )
                        {
                            newPos -= upVector * ( 35.0f - hit.Value );
                            pos = newPos;

                            IsLanding = false;
                            IsFall = true;
                            IsJump = false;

                            // 上に吸い込まれないように
                            jumpSpeed = 0.0f;
                        }
                        else
                        {
                            newPos -= upVector * ( 35.0f - hit.Value );
                            pos = newPos;
                            IsLanding = false;
                            IsFall = true;
                            IsJump = false;

                            // 上に吸い込まれないように
                            jumpSpeed = 0.0f;
                        }
                    }
                    else if( shakaku < MathHelper.ToRadians( 50.0f ) )
                    {
                        // Within 50 degrees the surface is a floor; landTime restarts only on a
                        // new landing, so the landing animation plays once.
                        if( !IsLanding )
                        {
                            landTime = 0;
                        }

                        newPos = pos;
                        // Snap to exactly 25 units above the hit point (hit 12 moves it up 13),
                        // then set the slope angle to the surface normal so gravity follows this
                        // floor from now on.
                        newPos += ( -upVector * hit.Value ) + ( upVector * 25.0f );
                        pos = newPos;

                        // ヒットした足場の度数をスロープクラスにセットし
                        slope.SetAngle( normalDegree );

                        // ジャンプの速度を０にし
                        jumpSpeed = 0.0f;

                        // 一個前の法線を入れとく
                        lastNormal = hitNormal;


                        // The landing sound plays only on the frame the character arrives from the
                        // air.
                        if( IsFall || IsJump )
                        {
                            Sound.GetObject().PlaySE( SeID.Land );
                        }

                        IsLanding = true;
                        IsJump = false;
                        IsFall = false;

                        // The glide model is swapped back here; the IsSlowFall bit itself is
                        // cleared next frame in the landing branch.
                        if( IsSlowFall )
                        {
                            Character.GetInstance().ChangeModel( false );
                        }
                    }
                }
                else
                {
                    // 角度差算出用

                    Vector2 nowUpVector = new Vector2( upVector.X, upVector.Y );      // プレイヤーのУ軸の値のベクトル
                    Vector2 hitNormalVector = new Vector2( hitNormal.X, hitNormal.Y );       // プレイヤーのУ軸


                    nowUpVector.Normalize();
                    hitNormalVector.Normalize();

                    // 角度差算出し差
                    underAngle = (float)Math.Acos( Vector2.Dot( nowUpVector,hitNormalVector ) );

                    // NaN becomes 100, which the head check below counts as 90 degrees or more.
                    if( float.IsNaN( underAngle ) )
                    {
                        underAngle = 100.0f;
                    }
                    else
                    {
                        underAngle = MathHelper.ToDegrees( underAngle );
                    }

                    // A hit further than 30 units away means the character is airborne, but underAngle is
                    // kept for the head-bump check below.
                    IsLanding = false;

                    IsFall = true;
                }
            }
            else
            {
                // No floor at all: the flags stay unchanged and underAngle stays 0, which the head
                // check reads as under 90.
                lastNormal = upVector;
            }











            ////////////////////////////////
            // 横方向の判定部分　        //
            ////////////////////////////////
            bool isMiss = false;

            // 右方向のとき
            hitNormal = Vector3.Up;
            // Records a right-wall cling so the left probe below does not clear IsWall on the same
            // frame.
            bool isRightWall = false;

            // The probe direction uses the slope angle as it stands now, which may already hold an
            // angle set by a landing this frame; rightVector was computed before that.
            Vector3 newRightVector = Vector3.Transform( Vector3.Right, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) );


            hit = Stage.GetInstance().HitCheck( pos, newRightVector, out hitNormal, out isMiss );


            if( hit != null )
            {
                // Walls count within 15 units; isMiss marks a hit that triggers the respawn.
                if( hit < 15.0f )
                {


                    if( isMiss )
                    {
                        // 穴の判定
                        IsRestart = true;
                        Character.GetInstance().Restart();
                        restartState = 0;
                        jumpSpeed = 0;
                        moveSpeed = 0;
                        IsLanding = true;
                        IsJump = false;
                        IsFall = true;

                        // 前回乗っていた足場を削除しておく
                        pb = null;

                        return;
                    }




                    Vector2 hitNormalVector = new Vector2( hitNormal.X, hitNormal.Y );
                    hitNormalVector.Normalize();




                    // The wall counts only when its normal is within 90 degrees of the direction
                    // away from it (-rightVector), that is, when it faces the character.
                    Vector2 awayFromWall = Vector2.Zero;
                    awayFromWall.X = -rightVector.X;
                    awayFromWall.Y = -rightVector.Y;

                    // 角度差算出し差
                    float shakakuYoko = (float)Math.Acos( Vector2.Dot( awayFromWall,hitNormalVector ) );

                    if( float.IsNaN( shakakuYoko ) )
                    {
                        shakakuYoko = 0.0f;
                    }




                    if( shakakuYoko < MathHelper.ToRadians( 90.0f ) )
                    {
                        Vector3 newPos = pos;
                        // Move up to the wall, then back off 15 units on the ground (also
                        // stopping) or 14 in the air, which is inside the 15-unit probe range.
                        newPos += newRightVector * hit.Value;

                        if( IsLanding )
                        {
                            newPos += -newRightVector * ( 15.0f );
                            moveSpeed = 0.0f;
                        }
                        else
                        {
                            newPos += -newRightVector * 14.0f;
                        }

                        // Contact with a right wall points the model right and sets a slow -1
                        // vertical speed.
                        RotDir = true;

                        jumpSpeed = -1.0f;

                        if( IsSlowFall )
                        {
                            IsSlowFall = false;

                            Character.GetInstance().ChangeModel( false );
                        }

                        pos = newPos;

                        // Clinging happens only in the air: IsWall is set, and the animation is
                        // dash when the stick points away from the wall and climb otherwise.
                        if( !IsLanding )
                        {
                            isRightWall = true;

                            IsWall = true;

                            if( stick.X <= -0.2f )
                            {
                                Character.GetInstance().SetAnime( CharaAnimeID.Dash );
                            }
                            else
                            {
                                Character.GetInstance().SetAnime( CharaAnimeID.Clime );
                            }

                            // The slope angle is set so newRightVector points against the wall
                            // normal: a normal of (-1,0) gives 90 - 90 = 0, and Right rotated by 0
                            // is (1,0).
                            float slopeDegree = MathHelper.ToDegrees( (float)Math.Atan2( -hitNormal.X, hitNormal.Y ) );

                            slope.SetAngle( slopeDegree - 90.0f );

                            modelRot = 90.0f;
                        }



                        // Wall kick: in the air, not on the frame of a ground jump, on a fresh A
                        // press; it rises 8 and pushes off along newRightVector.
                        if( !IsLanding && !isUp )
                        {
                            if( _isNowA && !_isLastA )
                            {
                                Sound.GetObject().PlaySE( SeID.Jump );
                                IsJump = true;
                                IsFall = false;

                                jumpSpeed = 8.0f;

                                pos += jumpSpeed * upVector;

                                float kickStickX = stick.X;

                                if( kickStickX < -0.2f )
                                {
                                    kickStickX = 0.0f;
                                }

                                // A stick pushed away from the wall is ignored, so the kick speed
                                // is -5 with neutral stick and -3 with full stick toward the wall;
                                // stick.X 0.5 gives -5 + 1 = -4.
                                moveSpeed = -WallKickSpeed + ( kickStickX * 2.0f );

                                jumpTime = 0;
                                pos += moveSpeed * newRightVector;

                                IsPressingA = true;
                            }
                        }
                    }

                }
                else
                {
                    // A right wall beyond 15 units ends the cling.
                    IsWall = false;
                }
            }

            // 左方向の壁判定（差分は右方向と同じ）
            hitNormal = Vector3.Up;
            isMiss = false;




            // The left probe mirrors the right one with signs swapped, and it runs on the position
            // already adjusted by the right-wall check.
            hit = Stage.GetInstance().HitCheck( pos,-newRightVector,out hitNormal,out isMiss );

            if( hit != null )
            {
                if( hit < 15.0f )
                {



                    if( isMiss )
                    {
                        // 穴の判定
                        IsRestart = true;
                        Character.GetInstance().Restart();
                        restartState = 0;
                        jumpSpeed = 0;
                        moveSpeed = 0;
                        IsLanding = true;
                        IsJump = false;
                        IsFall = true;

                        // 前回乗っていた足場を削除しておく
                        pb = null;

                        return;
                    }





                    Vector2 hitNormalVector = new Vector2( hitNormal.X, hitNormal.Y );
                    hitNormalVector.Normalize();




                    // For a left wall, the direction away from it is +rightVector.
                    Vector2 awayFromWall = Vector2.Zero;
                    awayFromWall.X = rightVector.X;
                    awayFromWall.Y = rightVector.Y;




                    // 角度差算出し差
                    float shakakuYoko = (float)Math.Acos( Vector2.Dot( awayFromWall,hitNormalVector ) );

                    if( float.IsNaN( shakakuYoko ) )
                    {
                        shakakuYoko = 0.0f;
                    }


                    if( shakakuYoko < MathHelper.ToRadians( 90.0f ) )
                    {
                        Vector3 newPos = pos;
                        newPos += -newRightVector * hit.Value;


                        if( IsLanding )
                        {
                            newPos += newRightVector * ( 15.0f );

                            moveSpeed = 0.0f;
                        }
                        else
                        {
                            newPos += newRightVector * 14.0f;
                        }

                        RotDir = false;

                        jumpSpeed = -1.0f;

                        if( IsSlowFall )
                        {
                            IsSlowFall = false;

                            Character.GetInstance().ChangeModel( false );
                        }

                        pos = newPos;

                        if( !IsLanding )
                        {
                            IsWall = true;

                            if( stick.X >= 0.2f )
                            {
                                Character.GetInstance().SetAnime( CharaAnimeID.Dash );
                            }
                            else
                            {
                                Character.GetInstance().SetAnime( CharaAnimeID.Clime );
                            }

                            float slopeDegree = MathHelper.ToDegrees( (float)Math.Atan2( -hitNormal.X, hitNormal.Y ) );

                            // Mirror of the right case: a normal of (1,0) gives -90 + 90 = 0, so
                            // -newRightVector points against it.
                            slope.SetAngle( slopeDegree + 90.0f );

                            modelRot = -90.0f;
                        }

                        if( !IsLanding && !isUp )
                        {
                            if( _isNowA && !_isLastA )
                            {
                                Sound.GetObject().PlaySE( SeID.Jump );

                                IsJump = true;
                                IsFall = false;

                                jumpSpeed = 8.0f;

                                pos += jumpSpeed * upVector;

                                float kickStickX = stick.X;

                                if( kickStickX > 0.2f )
                                {
                                    kickStickX = 0.0f;
                                }

                                // Kick to the right: 5 with neutral stick or stick pushed away,
                                // down to 3 with full stick toward the wall.
                                moveSpeed = WallKickSpeed + ( kickStickX * 2.0f );

                                jumpTime = 0;
                                pos += moveSpeed * newRightVector;

                                IsPressingA = true;
                            }
                        }
                    }
                }
                else
                {
                    // A left wall out of range clears IsWall only if the right probe did not just
                    // set it.
                    if( !isRightWall )
                    {
                        IsWall = false;
                    }
                }
            }






            ////////////////////////////////
            // 上方向の判定部分           //
            ////////////////////////////////

            hitNormal = Vector3.Up;

            // Upward probe with a 35-unit range; isMiss here also triggers a respawn.
            hit = Stage.GetInstance().HitCheck( pos, upVector, out hitNormal, out isMiss );

            if( hit != null )
            {
                if( hit < 35.0f )
                {
                    if( isMiss )
                    {
                        // 穴の判定
                        IsRestart = true;
                        Character.GetInstance().Restart();
                        restartState = 0;
                        jumpSpeed = 0;
                        moveSpeed = 0;
                        IsLanding = true;
                        IsJump = false;
                        IsFall = true;

                        // 前回乗っていた足場を削除しておく
                        pb = null;

                        return;
                    }


                    Vector2 nowUpVector = new Vector2( upVector.X, upVector.Y );
                    Vector2 hitNormalVector = new Vector2( hitNormal.X, hitNormal.Y );
                    nowUpVector.Normalize();
                    hitNormalVector.Normalize();


                    // 角度差算出し差
                    float shakakuYoko = MathHelper.ToDegrees( (float)Math.Acos( Vector2.Dot( nowUpVector,hitNormalVector ) ) );

                    // Angle in degrees between up and the surface normal; NaN counts as 0.
                    if( float.IsNaN( shakakuYoko ) )
                    {
                        shakakuYoko = 0.0f;
                    }




                    // A normal within 90 degrees of up faces the same way as the character;
                    // underAngle then decides between pushing back down and placing the character
                    // on top of that surface.
                    if( shakakuYoko < 90.0f )
                    {
                        Vector3 newPos = pos;

                        // 頭打ったとき
                        if( underAngle < 90.0f )
                        {
                            // Floor below (underAngle under 90, which includes the default 0):
                            // push down until 35 units below the hit (hit 20 moves it 15) and fall
                            // from rest.
                            newPos -= ( upVector * ( ( 35.0f - hit.Value ) ) );
                            pos = newPos;

                            // 足場があったら落ちる
                            IsFall = true;
                            IsJump = false;

                            // 上に吸い込まれないように
                            jumpSpeed = 0.0f;
                        }
                        else
                        {
                            // No usable floor below: move up to 25 units past the surface (hit 10
                            // moves it 35) and land there.
                            newPos += upVector * ( 25.0f + hit.Value );
                            pos = newPos;

                            if( IsFall || IsJump )
                            {
                                Sound.GetObject().PlaySE( SeID.Land );
                            }

                            if( IsSlowFall )
                            {
                                Character.GetInstance().ChangeModel( false );
                            }

                            IsLanding = true;
                            IsFall = false;
                            IsJump = false;

                            jumpSpeed = 0.0f;
                        }

                    }
                    else
                    {
                        // A normal facing the character: place it 35 units below the hit, then 5
                        // more for 40 in total, and fall from rest.
                        Vector3 newPos = pos;
                        newPos += upVector * hit.Value;
                        newPos += -upVector * 35.0f;
                        pos = newPos;

                        IsLanding = false;

                        jumpSpeed = 0.0f;

                        IsJump = false;
                        IsFall = true;

                        pos -= upVector * 5.0f;

                    }
                }
            }





            // キャラクターの位置更新
            _obj.Position = pos;



            // アニメーション情報----------------------------------
            // アニメーションの更新処理
            if( IsLanding )
            {
                landTime++;

                if( landTime > 100 )
                {
                    landTime = 100;
                }


                // 着地状態かつ入力あり時は待機に切り替わらない
                if( stick.X > 0.2f )
                {
                    IsWait = false;
                    waitTime = 0;

                    // Moving on the ground sets landTime to 100, so the landing animation does not
                    // resume when input stops.
                    landTime = 100;

                    // Deflection over 0.6 runs; from 0.2 to 0.6 it walks.
                    if( stick.X > 0.6f )
                    {
                        // 走り
                        Character.GetInstance().SetAnime( CharaAnimeID.Run );
                    }
                    else
                    {
                        // 歩き
                        Character.GetInstance().SetAnime( CharaAnimeID.Walk );
                    }
                }
                else if( stick.X < -0.2f )
                {
                    IsWait = false;
                    waitTime = 0;

                    landTime = 100;

                    if( stick.X < -0.6f )
                    {
                        // 走り
                        Character.GetInstance().SetAnime( CharaAnimeID.Run );
                    }
                    else
                    {
                        // 歩き
                        Character.GetInstance().SetAnime( CharaAnimeID.Walk );
                    }
                }
                else if( landTime < 46 )
                {
                    // The landing animation covers the first 45 grounded frames without input.
                    Character.GetInstance().SetAnime( CharaAnimeID.Landing );
                }
                else
                {
                    // Idle cycle: Stand for about 180 frames, then Around for about 276, then back
                    // again, counted in waitTime.
                    if( IsWait )
                    {
                        Character.GetInstance().SetAnime( CharaAnimeID.Around );

                        waitTime++;
                        if( waitTime > 276 )
                        {
                            waitTime = 0;
                            IsWait = false;
                        }
                    }
                    else
                    {
                        Character.GetInstance().SetAnime( CharaAnimeID.Stand );

                        waitTime++;
                        if( waitTime > 180 )
                        {
                            waitTime = 0;
                            IsWait = true;
                        }
                    }
                }
            }
            else if( IsJump )
            {
                // ジャンプ中は着地フラグ、待機フラグ落とす
                IsWait = false;
                waitTime = 0;

                // On a wall, the wall animation set above is kept and jumpTime does not advance.
                if( !IsWall )
                {
                    jumpTime++;

                    if( jumpTime < 16 )
                    {
                        Character.GetInstance().SetAnime( CharaAnimeID.JunpUp );
                    }
                    else
                    {
                        // Pinned at 20 so the counter stays past 16 without growing.
                        jumpTime = 20;
                        Character.GetInstance().SetAnime( CharaAnimeID.Jumping );
                    }
                }
            }
            else if( IsFall )
            {
                // 落下中は着地フラグ、待機フラグ落とす
                IsWait = false;
                waitTime = 0;

                if( !IsWall )
                {
                    Character.GetInstance().SetAnime( CharaAnimeID.Jumping );
                }
            }

            // 勢い良くして見ている人を驚かせる（勢い出し過ぎにご注意！）
            if( RotDir )
            {
                // Eases yaw by 10 degrees per frame; a full turn from -90 to +90 takes 18 frames.
                modelRot += MaxFallSpeed;
                if( modelRot > 90.0f )
                {
                    modelRot = 90.0f;
                }
            }
            else
            {
                modelRot -= MaxFallSpeed;
                if( modelRot < -90.0f )
                {
                    modelRot = -90.0f;
                }
            }

            Character.GetInstance().SetRotY( modelRot );



            // Item pickup is checked at the final position, and moveDir is then taken as this
            // frame's displacement.
            Stage.GetInstance().CheckIsGetItem( pos );








            // プレイヤーの移動方向を確定させる
            moveDir = pos - lastPos;
        }

        /// <summary>
        /// リスタート中の更新処理
        /// </summary>
        /// <param name="_obj"></param>
        private void Resume( MyModel _obj )
        {
            // Keeps upVector in step with the slope while the respawn runs.
            upVector = Vector3.Transform( Vector3.Up, Matrix.CreateRotationZ( MathHelper.ToRadians( slope.GetAngle() ) ) );

            // フレーム情報
            restartTimeCount++;

            switch( restartState )
            {
                // キャラクター非表示
                case 0:
                    // Stage 0: the character stays put for 51 frames, then moves to the stage's
                    // restart point and rotation, and the camera gets both the old and new
                    // positions.
                    if( restartTimeCount > 50 )
                    {
                        Character.GetInstance().ResetFootChange();
                        restartTimeCount = 0;
                        restartState++;
                        Vector3 respawnPosition = Stage.GetInstance().GetRestartPosition();

                        GameCamera.GetInstance().SetRestart( _obj.Position, respawnPosition );
                        _obj.Position = respawnPosition;
                        slope.SetAngle( Stage.GetInstance().GetRestartRotation() );
                    }
                    break;

                // プレイヤー初期位置に移動させゲームの進行をストップさせる
                case 1:
                    // Stage 1 (50 frames): the slope settles and the model roll follows it; at the
                    // end the character is restarted and left falling from rest.
                    slope.Update();
                    _obj.RotZ = slope.GetAngle();
                    if( restartTimeCount >= 50 )
                    {
                        restartTimeCount = 0;
                        restartState++;
                        Character.GetInstance().Restart();
                        slope.SetAngle( Stage.GetInstance().GetRestartRotation() );
                        jumpSpeed = 0.0f;
                        moveSpeed = 0.0f;
                        IsLanding = false;
                        IsJump = false;
                        IsFall = true;
                    }
                    break;

                // プレイヤーの再登場
                case 2:
                    slope.Update();
                    _obj.RotZ = slope.GetAngle();
                    // Stage 2: after 31 more frames IsRestart is cleared and input resumes on the
                    // next update, about 130 frames after stage 0 began.
                    if( restartTimeCount > 30 )
                    {
                        restartTimeCount = 0;
                        restartState = 0;
                        IsRestart = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// ステージの更新処理
        /// </summary>
        public void UpdateStage()
        {
            // プレイヤーが足場に乗っていて、かつ
            if( ( pb != null ) && ( IsLanding != false ) )
            {
                // プレイヤーの情報を足場に入れておく
                pb.AddPlayerPos();
            }
        }

        /// <summary>
        /// リセット処理
        /// </summary>
        public void Reset()
        {
            // Full reset: clears every flag bit, including IsGameClear and IsRestart, resets Slope
            // and the respawn counters, and leaves jumpTime and landTime as they are.
            upVector = lastNormal = Vector3.Up;
            rightVector = Vector3.Right;
            moveVector = Vector3.Right;
            moveSpeed = jumpSpeed = 0.0f;
            lastPosition = Vector3.Zero;
            pb = null;
            restartTimeCount = 0;

            restartState = 0;
            slope.Reset();

            slope.SetAngle( 0.0f );

            waitTime = 0;

            flag = 0;

            modelRot = 90.0f;

            // Set after flag is zeroed, since clearing flag would otherwise undo it.
            RotDir = true;
        }

        /// <summary>
        /// 終了時に行うリセット処理
        /// </summary>
        public void ResetGame()
        {
            // End-of-game reset: like Reset, but it also zeroes jumpTime and landTime and leaves
            // Slope.Reset, restartState and restartTimeCount alone.
            slope.SetAngle( 0.0f );
            upVector = lastNormal = Vector3.Up;
            rightVector = Vector3.Right;
            moveVector = Vector3.Right;
            moveSpeed = jumpSpeed = 0.0f;
            lastPosition = Vector3.Zero;
            jumpTime = 0;
            landTime = 0;
            pb = null;
            waitTime = 0;

            flag = 0;

            modelRot = 90.0f;

            RotDir = true;
        }

        /// <summary>
        /// 移動速度の取得
        /// </summary>
        public float MoveSpeed
        {
            // Signed: positive along RightVector.
            get
            {
                return moveSpeed;
            }
        }

        /// <summary>
        /// キャラが向く方向ベクトルの取得
        /// </summary>
        public Vector3 RightVector
        {
            get
            {
                return rightVector;
            }
        }

        /// <summary>
        /// 重力に逆らうベクトルの取得
        /// </summary>
        public Vector3 UpVector
        {
            get
            {
                return upVector;
            }
        }

        /// <summary>
        /// 移動方向ベクトルの取得
        /// </summary>
        public Vector3 MoveDirection
        {
            get
            {
                return moveDir;
            }
        }

        /// <summary>
        /// リスタートの状態を取得
        /// </summary>
        /// <returns></returns>
        public byte RestartState
        {
            get
            {
                return restartState;
            }
        }

        /// <summary>
        /// ゲームクリアかどうか取得（true:クリア、false:ゲームクリアではない）
        /// </summary>
        /// <returns></returns>
        public bool IsGameClear
        {
            // The only flag with a public setter; setting it stops Move and starts the
            // stand-and-clear sequence in Update or UpdateReplay.
            set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 1 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 1 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 1 );
            }
        }

        /// <summary>
        /// ゆっくり落ちているかどうか
        /// </summary>
        public bool IsSlowFall
        {
            // Set while gliding with A held during a fall; cleared on the ground or on wall
            // contact.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 2 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 2 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 2 );
            }
        }


        /// <summary>
        /// リスタート中かどうか
        /// </summary>
        public bool IsRestart
        {
            // Set by each hole check in Move; cleared only when Resume finishes stage 2 or by a
            // reset.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 4 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 4 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 4 );
            }
        }

        /// <summary>
        /// (bool one)左方向を向いているかどうか
        /// (bool two)右方向を向いているかどうか
        /// </summary>
        public bool RotDir
        {
            // True means facing right, with modelRot easing toward +90; it is set from stick
            // direction and from wall contact.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 8 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 8 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 8 );
            }
        }

        /// <summary>
        /// 足場に乗っているかどうか
        /// </summary>
        public bool IsLanding
        {
            // Can be true together with IsFall, since the respawn paths set both.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 16 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 16 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 16 );
            }
        }

        /// <summary>
        /// ジャンプ中かどうか
        /// </summary>
        public bool IsJump
        {
            // Rise phase; it can coexist with IsFall after the floor probe marks the character
            // airborne, and Move then runs only the jump branch.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 32 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 32 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 32 );
            }
        }

        /// <summary>
        /// 壁（足場に垂直なやつ）に乗っているかどうか
        /// </summary>
        public bool IsWall
        {
            // Set only in the air beside a wall within 15 units; cleared when a probe finds the
            // wall beyond that range.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 64 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 64 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 64 );
            }
        }

        /// <summary>
        /// 落下中かどうか
        /// </summary>
        public bool IsFall
        {
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 128 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 128 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 128 );
            }
        }

        /// <summary>
        /// ジャンプ中に離れてないかどうか
        /// </summary>
        public bool IsPressingA
        {
            // Set when a jump or wall kick starts and cleared on release; until then the jump cut
            // and the glide cannot start.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 256 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 256 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 256 );
            }
        }

        /// <summary>
        /// 地上待機中かどうか
        /// </summary>
        public bool IsWait
        {
            // Selects Around over Stand in the idle cycle.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 512 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 512 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 512 );
            }
        }
        /// <summary>
        /// 1フレーム前のAボタンの入力状態
        /// </summary>
        public bool IsInputLastA
        {
            // Written only by Update after Move, so replay supplies its own previous A state.
            private set
            {
                if( value == true )
                {
                    Flag.FlagOn( ref flag, 1024 );
                }
                else
                {
                    Flag.FlagOff( ref flag, 1024 );
                }
            }
            get
            {
                return Flag.GetFlag( flag, 1024 );
            }
        }
    }
}
