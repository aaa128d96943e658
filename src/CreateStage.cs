/*
 * Loads a stage from an XML file under ./Content/Stage. It resets the Stage singleton, then walks
 * the elements in document order, keeping the latest integer from each of N, PX, PY, SX, SY, R, A
 * and SP. The first N goes to AddFrame, and the first PY sets the start point for both Stage and
 * Player. Each SP then adds one part built from the values held at that moment.
 */
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class CreateStage
    {
        public static void Create(string _fileName)
        {
            string fileName = "./Content/Stage/" + _fileName + ".xml";

            // A missing file returns before ResetStage, so the stage loaded earlier is left as it
            // was.
            if (!File.Exists(fileName))
                return;

            XmlTextReader xml = new XmlTextReader(fileName);
            // With no resolver, the reader does not fetch external resources such as a DTD named
            // in the file.
            xml.XmlResolver = null;

            //ステージ名などを保存する場所をリセット
            Stage.GetInstance().ResetStage();

            //テキストを保存する変数
            int num = 0, px = 0, py = 0, sx = 0, sy = 0, r = 0, a = 0, sp = 0;

            //スタートラインの数
            int skipCnt = 0;

            while (xml.Read())
            {
                //xmlテキストならば読む
                if (xml.NodeType == XmlNodeType.Element)
                {
                    //<N>から</N>
                    if (xml.IsStartElement("N"))
                    {
                        num = xml.ReadElementContentAsInt();

                        // skipCnt goes 0 → 1 → 2 and never back, so only the first N reaches
                        // AddFrame and only the first PY after it sets the start point. For
                        // example, N=3, PX=100, PY=200 gives AddFrame(3) and a start at (100,
                        // 200), and these values also feed the first AddParts call.
                        if (skipCnt == 0)
                        {
                            Stage.GetInstance().AddFrame(num);
                            ++skipCnt;
                        }
                    }

                    //<PX>から</PX>
                    if (xml.IsStartElement("PX"))
                    {
                        px = xml.ReadElementContentAsInt();
                    }

                    //<PY>から</PY>
                    if (xml.IsStartElement("PY"))
                    {
                        py = xml.ReadElementContentAsInt();

                        if (skipCnt == 1)
                        {
                            Stage.GetInstance().SetStartPoint(px, py);
                            Player.GetInstance().SetPosition(px, py);
                            ++skipCnt;
                        }
                    }

                    //<SX>から</SX>
                    if (xml.IsStartElement("SX"))
                    {
                        sx = xml.ReadElementContentAsInt();
                    }
                    //<SY>から</SY>
                    if (xml.IsStartElement("SY"))
                    {
                        sy = xml.ReadElementContentAsInt();
                    }

                    //<R>から</R>
                    if (xml.IsStartElement("R"))
                    {
                        r = xml.ReadElementContentAsInt();
                    }

                    //<A>から</A>
                    if (xml.IsStartElement("A"))
                    {
                        a = xml.ReadElementContentAsInt();

                    }
                    //<SP>から</SP>
                    if (xml.IsStartElement("SP"))
                    {
                        sp = xml.ReadElementContentAsInt();

                        // Values are not cleared between parts, so an element left out of a part
                        // reuses the previous part's value. SP must come after the other elements
                        // of its part.
                        Stage.GetInstance().AddParts(num, px, py, sx, sy, r, a, sp);
                    }
                }
            }//XMLよみよみおわり

            //読み込み終わり
            xml.Close();
        }
    }
}
