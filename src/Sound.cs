/*
 * Wraps an XACT audio engine, wave bank and sound bank in one shared instance that holds at most
 * one BGM cue and fires sound effects. Update must be called regularly so the engine can advance.
 * BGM is tracked by one Cue handle and a BgmID that NextBGM and BackBGM step through BGM01–BGM08
 * with wraparound. Volume changes apply only to the Music category.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Ninja360
{
    class Sound
    {
        // privateメンバ
        private AudioEngine audioEngine; // オーディオエンジン
        private WaveBank waveBank; // ウェーブバンク
        private SoundBank soundBank; // サウンドバンク
        // volume 音量 現在は 0.0f から 2.0f に制限しています
        private float volume;
        // ----------

        // bgm
        private Cue cue; // 再生中のBGM
        /// <summary>
        /// This is the position used by NextBGM and BackBGM. PlayBGM does not change it, so
        /// stepping continues from the last stepped value, not from a BGM started directly.
        /// </summary>
        private BgmID bgm;
        // ----------------

        private static Sound sound; // シングルトン

        //------- メソッド  ------

        // シングルトン用インスタンス
        public static Sound GetInstance() // シングルトン用
        {
            if(sound == null)
            {
                sound = new Sound();
            }
            return sound;
        }
        //-----------

        // インスタンスを取得
        public static Sound GetObject()
        {
            // Returns null until GetInstance has created the instance, so GetInstance must run
            // first.
            return sound;
        }

        // コンストラクタ
        private Sound()
        {
            audioEngine = new AudioEngine("Content/Sound/sound.xgs"); // ファイル読み込み
            waveBank = new WaveBank(audioEngine, "Content/Sound/Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Sound/Sound Bank.xsb");
            cue = null;
            volume = 1;
        }

        // 更新
        public void Update()
        {
            audioEngine.Update();
        }

        //---- Volume-----

        // 全
        public void SetVolume(float _volume) 
        {
            // Clamps to 0–2 before applying, so 3.5 becomes 2 and -1 becomes 0; only the Music
            // category's volume changes.
            if(_volume < 0.0f)
            {
                volume = 0;
            }
            else if(_volume > 2.0f)
            {
                volume = 2;
            }
            else
            {
                volume = _volume;
            }
            audioEngine.GetCategory("Music").SetVolume(volume);
        }

        public void AddVolume(float _add) // 足す
        {
            // The clamp runs after adding, so adding 0.5 to 1.8 gives 2, not 2.3.
            volume += _add;
            if (volume < 0.0f)
            {
                volume = 0;
            }
            else if (volume > 2.0f)
            {
                volume = 2;
            }
            audioEngine.GetCategory("Music").SetVolume(volume);
        }

        //------------

        //---flag to play or not -----

        public bool IsPlayBGM // bgmが再生するかどうか
        {
            get
            {
                // Reports whether a cue handle is held, not whether it is still audible; the
                // handle is cleared by StopBGM or by PlayBGM finding no match.
                if(cue == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        //---------------

        // BGM　再生パート　ここから----------

        // BGMをひとつ進める
        public void NextBGM()
        {
            StopBGM();
            bgm += 1;
            // BGM08 plus one wraps to BGM01, and BackBGM wraps BGM01 back to BGM08.
            if(bgm > BgmID.BGM08)
            {
                bgm = BgmID.BGM01;
            }
            PlayBGM(bgm);
        }

        // BGMをひとつ戻す
        public void BackBGM()
        {
            StopBGM();
            bgm -= 1;
            if (bgm < BgmID.BGM01)
            {
                bgm = BgmID.BGM08;
            }
            PlayBGM(bgm);
        }

        // 指定したBGMを再生させる
        public void PlayBGM(BgmID _name)
        {
            if (cue != null)
            {
                // Any held cue is disposed before a new one is fetched, so at most one BGM handle
                // exists at a time.
                cue.Dispose();
                cue = null;
            }
            switch (_name)
            {
                case BgmID.BGM01:
                    cue = soundBank.GetCue("akatsuki-japan");

                    break;
                case BgmID.BGM02:
                    cue = soundBank.GetCue("izuru");
                    break;
                case BgmID.BGM03:
                    cue = soundBank.GetCue("enishi-japan");
                    break;
                case BgmID.BGM04:
                    cue = soundBank.GetCue("193");
                    break;
                case BgmID.BGM05:
                    cue = soundBank.GetCue("inaho-japan");
                    break;
                case BgmID.BGM06:
                    cue = soundBank.GetCue("takanoniharuka");
                    break;
                case BgmID.BGM07:
                    cue = soundBank.GetCue("tsudumi-japan2");
                    break;
                case BgmID.BGM08:
                    cue = soundBank.GetCue("kashiwagi");
                    break;
                // IDs outside BGM01–BGM08 leave no cue, so nothing plays and IsPlayBGM turns
                // false.
                default:
                    cue = null;
                    break;

            }
            if (cue != null)
            {
                 cue.Play();
            }
        }

        // BGMを止める
        public void StopBGM()
        {
			if(cue != null)
			{
				if(cue.IsPlaying)
				{
				    // AsAuthored stops the cue the way it was authored instead of cutting it off.
				    // A held cue that is not playing is left as it is.
				    cue.Stop(AudioStopOptions.AsAuthored);
                    cue.Dispose();
                    cue = null;
				}
			}
        }

        // BGM　再生パート　ここまで----------

        // SE 再生パート　ここから----------
        public void PlaySE(SeID _name)
        {
            // PlayCue starts each sound without keeping a handle, so effects can overlap and
            // cannot be stopped here; IDs not listed play nothing.
            switch (_name)
            {
                case SeID.Away:
                    soundBank.PlayCue("away2");
                    break;
                case SeID.Step:
                    soundBank.PlayCue("asioto");
                    break;
                case SeID.Jump:
                    soundBank.PlayCue("jump");
                    break;
                case SeID.StageChange:
                    soundBank.PlayCue("stageChange");
                    break;
                case SeID.GetItem:
                    soundBank.PlayCue("chari");
                    break;
                case SeID.Land:
                    soundBank.PlayCue("land");
                    break;
                case SeID.Open:
                    soundBank.PlayCue("hiraku");
                    break;
                case SeID.Close:
                    soundBank.PlayCue("tojiru2");
                    break;
                case SeID.Don:
                    soundBank.PlayCue("don");
                    break;
                case SeID.Wind:
                    soundBank.PlayCue("wind");
                    break;
            }
        }

		// SEを止める
		public void StopSE(SeID _name)
		{

		}

        // SE　再生パート　ここまで----------

        // ボイスを再生する
        public void PlayVoice(VoiceID _name)
        {

        }
    }
}
