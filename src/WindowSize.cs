/*
 * Holds the current window size as static state derived from a 1280x720 base. Both SetWindowSize
 * overloads keep the half size and the ratio to the base in step with it.
 */
using Microsoft.Xna.Framework;

namespace Ninja360
{
    class WindowSize
    {
        public const short WindowWidth = 1280; // ７２０pの横幅
        public const short WindowHeight = 720; // ７２０pの高さ
        // アプリケーションのサイズ
        private static Vector2 size = new Vector2(WindowWidth, WindowHeight);
        // 比率
        private static Vector2 rasio = new Vector2(1, 1);
        // アプリケーションのサイズの半分
        private static Vector2 halfSize = new Vector2((int)(size.X * 0.5f), (int)(size.Y * 0.5f));
        
        //--------メソッド　用設　-----

        //-- 値を設定する　--
		public static void SetWindowSize(int _width, int _height) // 指定の幅と高さで設定する 
		{
			size.X = _width; 
			size.Y = _height;
			// Half sizes are truncated to whole pixels: 1920x1080 gives a half of 960x540 and a
			// ratio of 1.5, while a width of 1279 gives a half of 639.
			halfSize.X = (int)(size.X * 0.5f);
			halfSize.Y = (int)(size.Y * 0.5f);
			rasio.X = size.X / WindowWidth;
			rasio.Y = size.Y / WindowHeight;
		}

		public static void SetWindowSize(float _rasio) // 比率にそって幅と高さを設定する
		{
			// A ratio of 0.5 gives 640x360 with halves of 320x180; the ratio is recomputed from
			// the size, so it matches _rasio.
			size.X = WindowWidth * _rasio; 
			size.Y = WindowHeight * _rasio;
			halfSize.X = (int)(size.X * 0.5f);
			halfSize.Y = (int)(size.Y * 0.5f);
			rasio.X = size.X / WindowWidth;
			rasio.Y = size.Y / WindowHeight;
		}
		//-----------

		//プロパティ
		//　　　　　int 型　

		public static int  Width // 現在の設定されているアプリケーションウィンドウの幅 -------------　　GET
		{
			get{
				return (int)size.X;
			}
		}
		public static int  Height // 現在の設定されているアプリケーションウィンドウの高さ ------------　GET
		{
			get{
				return (int)size.Y;
			}
		}

		public static float  WidthRasio // 現在の設定されているアプリケーションウィンドウの幅の比率 　GET
		{
			get{
				return rasio.X;
			}
		}
		public static float  HeightRasio // 現在の設定されているアプリケーションウィンドウの高さ比率 　GET
		{
			get{
				return rasio.Y;
			}
		}

		public static int  WidthHalf // 現在の設定されているアプリケーションウィンドウの幅の中心  　　　GET
		{
			get{
				return (int)halfSize.X;
			}
		}
		public static int  HeightHalf // 現在の設定されているアプリケーションウィンドウの高さの中心  　GET
		{
			get{
				return (int)halfSize.Y;
			}
		}
		//　　　　　Vector2 型

		public static Vector2 Size // 現在の設定されているアプリケーションウィンドウのサイズ 　　　　GET
		{
			get{
				// Vector2 is a struct, so callers get a copy and cannot change the stored size.
				return size;
			}
		}
		public static Vector2 Rasio // 現在の設定されているアプリケーションウィンドウの比率 　　　　GET
		{
			get{
				return rasio;
			}
		}
		public static Vector2 HalfSize // 現在の設定されているアプリケーションウィンドウの中心　　　GET
		{
			get{
				return halfSize;
			}
		}
		//---------------
    }
}
