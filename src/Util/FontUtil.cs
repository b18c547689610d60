/*
 * Creates Font objects from a single family. The family is looked up once by name among the
 * installed families, falls back to the generic sans-serif family, and is cached in a static field
 * for all later calls.
 */
using System.Drawing;
using System.Linq;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// フォント(Eurostile、未インストール時は代替フォント)
    /// </summary>
    public static class FontUtil
    {
        /// <summary>
        /// フォント名
        /// </summary>
        private static readonly string FONT_NAME_EUROSTILE = "Eurostile";

        /// <summary>
        /// フォントファミリー
        /// </summary>
        private static FontFamily fontFamily = null;

        /// <summary>
        /// フォントファミリー(未インストール時は代替フォント)
        /// </summary>
        private static FontFamily FontFamilyEurostile
        {
            get
            {
                // After the first lookup the cached family is reused, so a font installed while
                // the program runs is not picked up.
                if (fontFamily == null)
                {
                    // The name comparison is exact and case sensitive.
                    fontFamily = FontFamily.Families.FirstOrDefault(family => family.Name == FONT_NAME_EUROSTILE)
                        ?? FontFamily.GenericSansSerif;
                }
                return fontFamily;
            }
        }

        /// <summary>
        /// Eurostileフォントを取得する
        /// </summary>
        /// <param name="size">サイズ</param>
        /// <returns></returns>
        public static Font GetFontEurostile(float size)
        {
            // Each call returns a new Font that the caller must dispose.
            return new Font(FontFamilyEurostile, size);
        }

        /// <summary>
        /// Eurostileフォント(スタイル指定)を取得する
        /// </summary>
        /// <param name="size">サイズ</param>
        /// <param name="style">スタイル</param>
        /// <returns></returns>
        public static Font GetFontEurostileBold(float size, FontStyle style)
        {
            // Despite the method name, the caller's style is used as given, so the font is bold
            // only if the style includes Bold.
            return new Font(FontFamilyEurostile, size, style);
        }

        /// <summary>
        /// Eurostileフォント(太字斜体)を取得する
        /// </summary>
        /// <param name="size">サイズ</param>
        /// <returns></returns>
        public static Font GetFontEurostileBoldItalic(float size)
        {
            return new Font(FontFamilyEurostile, size, FontStyle.Bold | FontStyle.Italic);
        }
    }
}
