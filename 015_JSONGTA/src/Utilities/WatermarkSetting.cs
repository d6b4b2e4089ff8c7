/*
 * Carries one watermark template as plain settable properties: text styling (font family, size,
 * style flags, colour string), the text or image file to draw, placement, opacity, rotation or
 * flip, scale, margins and a reproduction size, with Id and CreateTime for the stored record; no
 * logic runs here.
 */
using System;
using System.Drawing;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// A watermark template: text (font, colour) or an image, where it is drawn and how, as the
    /// watermark server keeps it.
    /// </summary>
    public class WatermarkSetting
    {
        public int Id { get; set; }

        public string TemplateName { get; set; }

        public string FontFamily { get; set; }

        public float FontSize { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Strikeout { get; set; }

        public bool Underline { get; set; }

        public WatermarkPosition Position { get; set; }

        public float Opacity { get; set; }

        /// <summary>
        /// RotateFlipType is the System.Drawing enum that pairs a turn of 0, 90, 180 or 270 degrees
        /// with an optional flip.
        /// </summary>
        public RotateFlipType RotateFlip { get; set; }

        public float ScaleRatio { get; set; }

        public string FontColor { get; set; }

        public string DrawText { get; set; }

        public string DrawImageFile { get; set; }

        public bool IsDrawImage { get; set; }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }

        public int ReproductionWidth { get; set; }

        public int ReproductionHeight { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
