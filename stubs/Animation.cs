// Stand-in for Xclna.Xna.Animation (a skinned-animation library that cannot be had): only the
// members the game calls. There is no skinning: the model is drawn as it is, at World.
// Clips come from the model's Tag, written by the content generator: Tag is a
// Dictionary<string, object> whose "Clips" entry is a Dictionary<string, TimeSpan>
// (clip name -> duration), in clip order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xclna.Xna.Animation
{
    /// <summary>One clip of a model: its name and its length in 100 ns ticks.</summary>
    public sealed class AnimationInfo
    {
        internal AnimationInfo(string name, long duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public long Duration { get; private set; }
    }

    /// <summary>A model's clips, by index or by name.</summary>
    public sealed class AnimationInfoCollection
    {
        readonly List<AnimationInfo> list = new List<AnimationInfo>();

        internal void Add(AnimationInfo info)
        {
            list.Add(info);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public AnimationInfo this[int index]
        {
            get { return list[index]; }
        }

        public AnimationInfo this[string name]
        {
            get { return list.Find(a => a.Name == name); }
        }
    }

    /// <summary>Plays one clip: a time inside it, set by the caller.</summary>
    public class AnimationController : IDisposable
    {
        long elapsedTime;

        public AnimationController(Game game, AnimationInfo animation)
        {
            Duration = animation.Duration;
            SpeedFactor = 1.0f;
        }

        public bool Enabled { get; set; }

        public bool IsLooping { get; set; }

        public float SpeedFactor { get; set; }

        /// <summary>The clip's length in ticks.</summary>
        public long Duration { get; private set; }

        /// <summary>The time inside the clip in ticks, kept within 0..Duration.</summary>
        public long ElapsedTime
        {
            get { return elapsedTime; }
            set { elapsedTime = Math.Clamp(value, 0, Duration); }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The pose of one bone: which clips drive it and how they blend.</summary>
    public sealed class BonePose
    {
        internal BonePose()
        {
        }

        public AnimationController CurrentController { get; set; }

        public AnimationController CurrentBlendController { get; set; }

        public float BlendFactor { get; set; }
    }

    /// <summary>
    /// Animates and draws a model. It is not a game component: the caller updates and draws it.
    /// </summary>
    public class ModelAnimator : IDisposable
    {
        readonly Model model;
        readonly AnimationInfoCollection animations = new AnimationInfoCollection();
        readonly ReadOnlyCollection<BonePose> bonePoses;

        public ModelAnimator(Game game, Model model)
        {
            this.model = model;

            Dictionary<string, object> tag = (Dictionary<string, object>)model.Tag;
            foreach (KeyValuePair<string, TimeSpan> clip in (Dictionary<string, TimeSpan>)tag["Clips"])
            {
                animations.Add(new AnimationInfo(clip.Key, clip.Value.Ticks));
            }

            BonePose[] poses = new BonePose[model.Bones.Count];
            for (int i = 0; i < poses.Length; i++)
            {
                poses[i] = new BonePose();
            }
            bonePoses = new ReadOnlyCollection<BonePose>(poses);
        }

        /// <summary>The model's clips.</summary>
        public AnimationInfoCollection Animations
        {
            get { return animations; }
        }

        /// <summary>One pose per bone of the model.</summary>
        public ReadOnlyCollection<BonePose> BonePoses
        {
            get { return bonePoses; }
        }

        /// <summary>Where the model stands; the caller also sets it on the effects.</summary>
        public Matrix World { get; set; }

        /// <summary>Kept for callers; Draw draws whatever its value.</summary>
        public bool Visible { get; set; }

        /// <summary>Nothing to do: there are no bone palettes to compute.</summary>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws every mesh as it is, without skinning. The caller has already set each effect's
        /// World (the same matrix as World), View and Projection.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                mesh.Draw();
            }
        }

        /// <summary>The model belongs to the content manager, so nothing is released.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The library's skinning effect; its texture is read when the game swaps effects.</summary>
    public class BasicPaletteEffect : Effect
    {
        protected BasicPaletteEffect(Effect cloneSource)
            : base(cloneSource)
        {
        }

        public Texture2D Texture { get; set; }
    }
}
