/*
 * Keeps the single player object. A plain MyModel holds the logical position and rotation that
 * ActionFacade updates, and the animated Character follows it. The character is placed 25 units
 * below the model along the model's rotated up axis. Each update variant lets the facade move the
 * model first, then copies its transform to the character before updating the character's
 * animation and matrices.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class Player
    {
        Character chara;
        ActionFacade af;
        MyModel model;

        static Player player;

        public static Player GetInstance()
        {
            if (player == null)
            {
                player = new Player();
            }

            return player;
        }

        Player()
        {
            chara = Character.GetInstance();
            // Animations 0 to 7 are set to loop before the first one starts playing.
            for (int i = 0; i < 8; i++)
            {
                chara.SetAnimeLooping(i, true);
            }
            chara.ChangeAnime(0);
            af = ActionFacade.GetInstance();
            // The Box model serves only as a transform holder; Draw3D draws the character, not
            // this model.
            model = new MyModel(ModelName.Box);
            model.PosX = 0;
            model.PosY = 100;
            model.PosZ = 0;
        }

        public void Update(MyGamePad _pad)
        {
            af.Update(_pad,model);
            chara.Position = model.Position;
            chara.Rotation = model.Rotation;
            // Offsets the character opposite the model's rotated up vector. With RotZ 0 it sits 25
            // below the model; with RotZ 90, Up becomes (-1, 0, 0), so the character sits 25 along
            // +X.
            chara.Position -= Vector3.Transform(Vector3.Up,Matrix.CreateRotationZ(MathHelper.ToRadians(model.RotZ)))*25;
            chara.Update();
            chara.UpdateMatrix();
        }

        public void UpdateReplay()
        {
            af.UpdateReplay(model);
            chara.Position = model.Position;
            chara.Rotation = model.Rotation;
            chara.Position -= Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(model.RotZ))) * 25;
            chara.Update();
            chara.UpdateMatrix();
        }

        public void UpdateAfter()
        {
            af.UpdateStage();
        }

        public void UpdateCountDown()
        {
            af.UpdateCountDown(model);
            chara.Position = model.Position;
            chara.Rotation = model.Rotation;
            chara.Position -= Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(model.RotZ))) * 25;
            chara.Update();
            chara.UpdateMatrix();
        }

        /// <summary>
        /// Moves only the model; the character catches up on the next update.
        /// </summary>
        public void SetPosition(int _x, int _y)
        {
            model.PosX = _x;
            model.PosY = _y;
        }

        public void Reset()
        {
            af.Reset();
            Stage stage = Stage.GetInstance();
            // Rotation is zeroed, so the character lands 25 units straight below the restart
            // point.
            model.Position = stage.GetRestartPosition();
            model.Rotation = Vector3.Zero;
            chara.Rotation = model.Rotation;
            chara.Position = model.Position;
            chara.Position -= Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(model.RotZ))) * 25;
            chara.Reset();
        }

        public void Draw3D()
        {
            chara.Draw();
        }


        /// <summary>位置</summary>
        public Vector3 Position
        {
            get { return model.Position; }
            set
            {
                // Setting the position moves the character at once too, so code that pushes the
                // player, such as PartsBase.AddPlayerPos, keeps the model and the character in
                // step without waiting for the next update.
                model.Position = value;
                chara.Position = model.Position;
                chara.Rotation = model.Rotation;
                chara.Position -= Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(MathHelper.ToRadians(model.RotZ))) * 25;
            }
        }

        /// <summary>アクションファサードを取得するプロパティ</summary>
        public ActionFacade ActionFacade
        {
            get { return af; }
        }
    }
}
