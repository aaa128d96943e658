/*
 * Saves and loads clear times, clear states, ghost paths and input replays on an XNA storage
 * device that the player picks through the Guide. GameStart shows the device selector. Its
 * callback, SetUseStorageDevice, checks the chosen device and then loads Data.nin and Clear.nin or
 * creates them. SaveData later writes both files, plus the current stage's ghost and replay files
 * when a new record was set. The static flags isSetDevice, isReSelect and isVi carry state between
 * these calls and the asynchronous callback, and each file holds one length-prefixed string
 * written by BinaryWriter.
 */
using System.Text;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Ninja360 {
    class DataManage {
        /// <summary>
        /// Keeps the selector from opening again while a request is pending. It is cleared once a
        /// selector is shown and set again when the Guide is seen visible or when device selection
        /// fails.
        /// </summary>
        public static bool isVi = true;

        //ストレージを使用許可しているか
        public static bool isSetDevice = false;
        //ストレージを再選択するかどうか
        public static bool isReSelect = false;
        /// <summary>
        /// Assigned only by the selector callback; while it is null, saving and the device-based
        /// loaders do nothing.
        /// </summary>
        private static StorageDevice storageDevice = null;

        /// <summary>
        /// クリアタイムを保存
        /// </summary>
        /// <param name="_fileName"></param>
        public static void SaveFile(string _fileName) {
            StringBuilder sb = new StringBuilder("");

            ClearTimeManage manage = ClearTimeManage.GetInstance();
            // Joins every stage's time text with no separator. LoadFile reads it back in
            // five-character slices, so each stage's text must be exactly five characters for the
            // slices to line up.
            for (StageID s = StageID.Stage001; (int)s < (int)StageID.StageNum; ++s) {
                sb.Append(manage.GetTime(s));
            }
            //１つのファイルに書き込む割りと普通の方法
            FileStream fs = File.Create(_fileName);
            BinaryWriter bw = new BinaryWriter(fs);
            // BinaryWriter.Write(string) stores a length prefix before the text, which is what the
            // ReadString calls in the loaders expect.
            bw.Write(sb.ToString());
            bw.Close();
            fs.Close();
        }
        /// <summary>
        /// クリア状態を保存
        /// </summary>
        /// <param name="_fileName"></param>
        public static void SaveClearFile(string _fileName) {
            StringBuilder sb = new StringBuilder("");

            ClearState state = ClearState.GetInstance();
            for (StageID s = StageID.Stage001; (int)s < (int)StageID.StageNum; ++s) {
                // Exactly one character per stage is expected, because LoadClearFile parses each
                // character on its own; a state that prints as two characters would shift every
                // later stage.
                sb.Append(state.GetClearState(s).ToString());
            }
            //１つのファイルに書き込む割りと普通の方法
            FileStream fs = File.Create(_fileName);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(sb.ToString());
            bw.Close();
            fs.Close();
        }
        public static void SaveGhostFile(string _fileName) {
            StringBuilder sb = new StringBuilder("");

            Ghost ghost = Ghost.GetInstance();
            int recCount = ghost.GetRecQueCount();
            short[] recX = ghost.GetRecX().ToArray();
            short[] recY = ghost.GetRecY().ToArray();

            // The format is S, the count, all X values, then all Y values, each value preceded by
            // an underscore, and a closing underscore. For example, points (3,4) and (5,6) give
            // S2_3_5_4_6_. The trailing underscore gives the last field an end the loader can
            // find.
            sb.Append("S");
            sb.Append(recCount.ToString());
            for (int i = 0; i < recCount; ++i) {
                sb.Append("_");
                sb.Append(recX[i].ToString());
            }
            for (int i = 0; i < recCount; ++i) {
                sb.Append("_");
                sb.Append(recY[i].ToString());
            }
            sb.Append("_");

            FileStream fs = File.Create(_fileName);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(sb.ToString());
            bw.Close();
            fs.Close();
        }
        public static void SaveReplayFile(string _fileName) {
            StringBuilder sb = new StringBuilder("");

            InputRecord rec = InputRecord.GetInstance();
            int recCount = rec.GetRecQueCount();
            short[] recLeftX = rec.GetRecLeftXQue().ToArray();
            short[] recLeftY = rec.GetRecLeftYQue().ToArray();
            // All three arrays are indexed up to recCount, so the X, Y and A queues must each hold
            // at least that many entries.
            byte[] recLeftA = rec.GetRecAQue().ToArray();

            sb.Append("S");
            sb.Append(recCount.ToString());
            // Same layout as the ghost file, with a third block for the A values; one sample (1,2)
            // with A=0 gives S1_1_2_0_.
            for (int i = 0; i < recCount; ++i) {
                sb.Append("_");
                sb.Append(recLeftX[i].ToString());
            }
            for (int i = 0; i < recCount; ++i) {
                sb.Append("_");
                sb.Append(recLeftY[i].ToString());
            }
            for (int i = 0; i < recCount; ++i) {
                sb.Append("_");
                sb.Append(recLeftA[i].ToString());
            }
            sb.Append("_");

            FileStream fs = File.Create(_fileName);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(sb.ToString());
            bw.Close();
            fs.Close();
        }
        /// <summary>
        /// ファイルを読み込み、ClearTimeのﾃﾞｰﾀを書き換える
        /// </summary>
        /// <param name="_fileName">ファイルを読み込むURL</param>
        /// <returns>読み込みに成功したか</returns>
        public static bool LoadFile(string _fileName) {
            // Returns false only when the file is missing, in which case SetUseStorageDevice
            // writes a fresh one.
            if (!File.Exists(_fileName)) {
                return false;
            }
            FileStream fs = File.OpenRead(_fileName);
            BinaryReader br = new BinaryReader(fs);
            string load = br.ReadString();
            br.Close();
            fs.Close();

            ClearTimeManage manage = ClearTimeManage.GetInstance();
            // The stage count comes from the text length. For example, 25 characters load five
            // stages, and a trailing partial slice is ignored.
            StageID stageMax = (StageID)(load.Length / 5);
            for (StageID s = StageID.Stage001; (int)s < (int)stageMax; ++s) {
                manage.SetTime(s, load.Substring((int)s * 5, 5));
            }

            return true;
        }
        public static bool LoadClearFile(string _fileName) {
            if (!File.Exists(_fileName)) {
                return false;
            }
            FileStream fs = File.OpenRead(_fileName);
            BinaryReader br = new BinaryReader(fs);
            string load = br.ReadString();
            br.Close();
            fs.Close();

            ClearState state = ClearState.GetInstance();
            //string.Lengthは１ではなくテキストの長さになる
            StageID stageMax = (StageID)load.Length;
            for (StageID s = StageID.Stage001; (int)s < (int)stageMax; ++s) {
                // The character at index (int)s becomes the state of stage s.
                state.SetClearState(s, byte.Parse(load.Substring((int)s, 1)));
            }

            return true;
        }

        public static bool LoadGhostFile(string _fileName) {
            // Without a selected, connected device nothing is read and the result is still true;
            // false only means the file is missing from the container.
            if (isSetDevice && storageDevice != null && storageDevice.IsConnected) {
                using (StorageContainer container = storageDevice.OpenContainer("Ninja360°")) {
                    isSetDevice = true;

                    //ファイルのURLを取得
                    _fileName = Path.Combine(container.Path, _fileName + ".nin");

                    if (!File.Exists(_fileName)) {
                        return false;
                    }

                    //ファイルを開く
                    FileStream fs = File.OpenRead(_fileName);
                    //文字列読み込み
                    BinaryReader br = new BinaryReader(fs);
                    string load = br.ReadString();
                    br.Close();
                    fs.Close();

                    Ghost playGhost = Ghost.GetInstance();
                    // The play and keep buffers are cleared first, so the loaded values do not
                    // append to an earlier ghost.
                    playGhost.ResetPlay();
                    playGhost.ResetKeep();
                    int recBeginIndex = 0, recLastIndex = 0;
                    int recQueCount = 0;
                    short x = 0, y = 0;

                    //記録数を取得
                    recBeginIndex = load.IndexOf("S") + 1;
                    // The search starts one past a field's first character. Every field has at
                    // least one character, so the underscore found is the one that ends the
                    // current field. In S2_3_5_, the count field starts at index 1 and ends at the
                    // underscore at index 2.
                    recLastIndex = load.IndexOf("_", recBeginIndex + 1);
                    recQueCount = int.Parse(load.Substring(recBeginIndex, recLastIndex - recBeginIndex));
                    //記録のX座標読み込み
                    recBeginIndex = recLastIndex + 1;
                    recLastIndex = load.IndexOf("_", recBeginIndex + 1);
                    x = short.Parse(load.Substring(recBeginIndex, recLastIndex - recBeginIndex));
                    // The first X is kept in x, and later the first Y in y, because
                    // SetStartPosition needs both after the two blocks are read.
                    playGhost.AddPlayX(x);///初期値は読まないのでここで処理を追加

                    //２番目からCountの数だけ記録読み込み
                    for (int i = 1; i < recQueCount; ++i) {
                        recBeginIndex = recLastIndex + 1;
                        recLastIndex = load.IndexOf("_", recBeginIndex + 1);
                        playGhost.AddPlayX(short.Parse(load.Substring(recBeginIndex, recLastIndex - recBeginIndex)));
                    }
                    //記録のY座標読み込み
                    recBeginIndex = recLastIndex + 1;
                    recLastIndex = load.IndexOf("_", recBeginIndex + 1);
                    y = short.Parse(load.Substring(recBeginIndex, recLastIndex - recBeginIndex));
                    playGhost.AddPlayY(y);

                    //２番目からCountの数だけ記録読み込み
                    for (int i = 1; i < recQueCount; ++i) {
                        recBeginIndex = recLastIndex + 1;
                        recLastIndex = load.IndexOf("_", recBeginIndex + 1);
                        playGhost.AddPlayY(short.Parse(load.Substring(recBeginIndex, recLastIndex - recBeginIndex)));
                    }
                    // Starts the ghost at its first recorded point.
                    playGhost.SetStartPosition(x, y);
                }
            }
            return true;
        }
        public static bool LoadReplayFile(string _fileName) {
            if (isSetDevice && storageDevice != null && storageDevice.IsConnected) {
                using (StorageContainer container = storageDevice.OpenContainer("Ninja360°")) {
                    isSetDevice = true;

                    //ファイルのURLを取得
                    _fileName = Path.Combine(container.Path, _fileName + ".nin");

                    if (!File.Exists(_fileName)) {
                        return false;
                    }

                    //ファイルを開く
                    FileStream fs = File.OpenRead(_fileName);
                    //文字列読み込み
                    BinaryReader br = new BinaryReader(fs);
                    string load = br.ReadString();
                    br.Close();
                    fs.Close();

                    InputRecord playRec = InputRecord.GetInstance();
                    // The buffers are cleared before parsing, as in LoadGhostFile.
                    playRec.ResetPlay();
                    playRec.ResetKeep();

                    int RecBeginIndex = 0, RecLastIndex = 0;
                    int RecQueCount = 0;

                    //記録数を取得
                    RecBeginIndex = load.IndexOf("S") + 1;
                    RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                    RecQueCount = int.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex));
                    //記録のX座標をCountの数だけ読み込み
                    for (int i = 0; i < RecQueCount; ++i) {
                        RecBeginIndex = RecLastIndex + 1;
                        RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                        playRec.AddPlayX(short.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
                    }
                    //記録のY座標をCountの数だけ読み込み
                    for (int i = 0; i < RecQueCount; ++i) {
                        RecBeginIndex = RecLastIndex + 1;
                        RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                        playRec.AddPlayY(short.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
                    }
                    //記録のA情報をCountの数だけ読み込み
                    for (int i = 0; i < RecQueCount; ++i) {
                        RecBeginIndex = RecLastIndex + 1;
                        RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                        playRec.AddPlayA(byte.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
                    }

                }
            }
            return true;
        }
        public static bool LoadExampleFile(string _fileName) {
            // Reads from the game's content folder rather than the storage device, so it works
            // before any device is chosen.
            _fileName = "./Content/Data/" + _fileName + ".nin";
            if (!File.Exists(_fileName)) {
                return false;
            }

            //ファイルを開く
            XmlTextReader textReader = new XmlTextReader(_fileName);
            // A null resolver stops the reader from fetching external resources such as a DTD.
            textReader.XmlResolver = null;
            textReader.Read();
            // The whole record string is the text of the first element, in the same S and
            // underscore format as replay files.
            string load = textReader.ReadElementContentAsString();
            textReader.Close();

            InputRecord playRec = InputRecord.GetInstance();
            playRec.ResetPlay();
            playRec.ResetKeep();

            int RecBeginIndex = 0, RecLastIndex = 0;
            int RecQueCount = 0;

            //記録数を取得
            RecBeginIndex = load.IndexOf("S") + 1;
            RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
            RecQueCount = int.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex));
            //記録のX座標をCountの数だけ読み込み
            for (int i = 0; i < RecQueCount; ++i) {
                RecBeginIndex = RecLastIndex + 1;
                RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                playRec.AddPlayX(short.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
            }
            //記録のY座標をCountの数だけ読み込み
            for (int i = 0; i < RecQueCount; ++i) {
                RecBeginIndex = RecLastIndex + 1;
                RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                playRec.AddPlayY(short.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
            }
            //記録のA情報をCountの数だけ読み込み
            for (int i = 0; i < RecQueCount; ++i) {
                RecBeginIndex = RecLastIndex + 1;
                RecLastIndex = load.IndexOf("_", RecBeginIndex + 1);
                playRec.AddPlayA(byte.Parse(load.Substring(RecBeginIndex, RecLastIndex - RecBeginIndex)));
            }

            return true;
        }

        public static void SaveData() {
            //過去にフォームを出現させていると、この関数使用時にはすでにVisibleが
            //true状態になっているので、falseになるまでフォームは再出現しない
            while (Guide.IsVisible) { ; }

            //セレクト画面で演出付きでストレージデバイス開放表示をしている場合
            if (isReSelect) {
                //見えなくなったら
                if (!Guide.IsVisible) {
                    //初回判定
                    if (isVi) {
                        // On the reselection path this only opens the selector. The save happens
                        // in SetUseStorageDevice, which clears isReSelect and calls SaveData
                        // again.
                        Guide.BeginShowStorageDeviceSelector(new System.AsyncCallback(SetUseStorageDevice), null);
                    }
                    isVi = false;
                } else {
                    isVi = true;
                }
                // Returns without saving, since no device has been chosen yet.
                return;
            }

            //ストレージが有効
            if (isSetDevice && storageDevice != null && storageDevice.IsConnected) {
                // FreeSpace is in bytes, so this requires about 5 MB; a device with less is
                // dropped and must be selected again.
                if (storageDevice.FreeSpace < 5000000) {
                    if (Game1.GetObject.IsJapan) {
                        string[] str = new string[1];
                        str[0] = "確認";
                        while (Guide.IsVisible) { ; }
                        Guide.BeginShowMessageBox(MyGamePad.Index, "注意！", "デバイスの容量が不足しています。\n5MB以上の空きが必要です。\nゲームのデータは保存されません。", str, 0, MessageBoxIcon.Warning, null, null);
                    } else {
                        string[] str = new string[1];
                        str[0] = "Confirm";
                        while (Guide.IsVisible) { ; }
                        Guide.BeginShowMessageBox(MyGamePad.Index, "WARNING！", "Capacity of storage device is insufficient.\nFree space more than 5MB is necessary.\nData is not saved.", str, 0, MessageBoxIcon.Warning, null, null);
                    }
                    while (Guide.IsVisible) { ; }
                    // Forgetting the device and setting isVi lets a later GameStart call show the
                    // selector again.
                    storageDevice = null;
                    isVi = true;
                    isSetDevice = false;
                    return;
                }
                using (StorageContainer container = storageDevice.OpenContainer("Ninja360°")) {
                    isSetDevice = true;

                    //ファイルのURLを取得
                    string _fileName = Path.Combine(container.Path, "Data.nin");
                    // Times and clear states are written on every save, whether or not a record
                    // was set.
                    SaveFile(_fileName);
                    _fileName = Path.Combine(container.Path, "Clear.nin");
                    SaveClearFile(_fileName);

                    // Ghost and replay files are per stage and written only on a new record, so
                    // they hold the run that set it.
                    if (GameMain.GetInstance().IsNewRecord) {
                        _fileName = Path.Combine(container.Path, "Ghost" + Stage.GetInstance().NowStageID.ToString() + ".nin");
                        SaveGhostFile(_fileName);
                        _fileName = Path.Combine(container.Path, "Replay" + Stage.GetInstance().NowStageID.ToString() + ".nin");
                        SaveReplayFile(_fileName);
                    }
                }
            }
        }
        public static void GameStart() {
            // Opens the selector only when the Guide is hidden and isVi is set. isVi then stays
            // false until the Guide is seen visible, so repeated calls while the request is
            // pending do not open more selectors.
            if (!Guide.IsVisible) {
                if (isVi) {
                    Guide.BeginShowStorageDeviceSelector(new System.AsyncCallback(SetUseStorageDevice), null);
                }
                isVi = false;
            } else {
                isVi = true;
            }
        }
        private static void SetUseStorageDevice(System.IAsyncResult result) {
            // Runs when the asynchronous selector completes; a null result means no device was
            // chosen.
            storageDevice = Guide.EndShowStorageDeviceSelector(result);

            if (storageDevice == null) {
                if (Game1.GetObject.IsJapan) {
                    string[] str = new string[1];
                    str[0] = "確認";
                    while (Guide.IsVisible) { ; }
                    Guide.BeginShowMessageBox(MyGamePad.Index, "注意！", "保存先が選択されていません。\nゲームのデータは保存されません。", str, 0, MessageBoxIcon.Warning, null, null);
                } else {
                    string[] str = new string[1];
                    str[0] = "Confirm";
                    while (Guide.IsVisible) { ; }
                    Guide.BeginShowMessageBox(MyGamePad.Index, "WARNING！", "Storage device is not selected.\nData is not saved.", str, 0, MessageBoxIcon.Warning, null, null);
                }
                while (Guide.IsVisible) { ; }
                storageDevice = null;
                isVi = true;
            } else if (storageDevice.FreeSpace < 5000000) {
                if (Game1.GetObject.IsJapan) {
                    string[] str = new string[1];
                    str[0] = "確認";
                    while (Guide.IsVisible) { ; }
                    Guide.BeginShowMessageBox(MyGamePad.Index, "注意！", "デバイスの容量が不足しています。\n5MB以上の空きが必要です。\nゲームのデータは保存されません。", str, 0, MessageBoxIcon.Warning, null, null);
                } else {
                    string[] str = new string[1];
                    str[0] = "Confirm";
                    while (Guide.IsVisible) { ; }
                    Guide.BeginShowMessageBox(MyGamePad.Index, "WARNING！", "Capacity of storage device is insufficient.\nFree space more than 5MB is necessary.\nData is not saved.", str, 0, MessageBoxIcon.Warning, null, null);
                }
                while (Guide.IsVisible) { ; }
                storageDevice = null;
                isVi = true;
                return;
            }

            while (Guide.IsVisible) { ; }
            //選択されたストレージを使用
            if (storageDevice != null) {
                if (storageDevice.IsConnected) {
                    //セレクト中の再選択ではそのまま保存する
                    if (isReSelect) {
                        isSetDevice = true;
                        isReSelect = false;
                        SaveData();
                        return;
                    }
                    using (StorageContainer container = storageDevice.OpenContainer("Ninja360°")) {
                        isSetDevice = true;

                        //ファイルのURLを取得
                        string _fileName = Path.Combine(container.Path, "Data.nin");

                        //読み込めなければ新しく保存する
                        if (!LoadFile(_fileName)) {
                            SaveFile(_fileName);
                        }
                        _fileName = Path.Combine(container.Path, "Clear.nin");
                        if (!LoadClearFile(_fileName)) {
                            SaveClearFile(_fileName);
                        }
                    }
                } else {
                    isSetDevice = false;
                    isVi = true;
                }
            } else {
                isSetDevice = false;
                isVi = true;
            }
        }
    }
}
