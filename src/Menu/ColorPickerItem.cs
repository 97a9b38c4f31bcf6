using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RalriBex.Views.Menu
{
    /// <summary>Receives the picked colour as hex text ("#00ffff").</summary>
    public delegate void ColorCommandDelegate(string colorCode);

    /// <summary>A colour of the chat colour pickers; ImageOpacity 1 shows its tick.</summary>
    public class ColorPickerItem : INotifyPropertyChanged
    {
        static readonly string[] Palette = { "#00ffff", "#FFFFFF", "#FFFF00", "#FF9900", "#FF3333", "#66FF66", "#FF66CC", "#9999FF" };
        double imageOpacity;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ColorCode { get; }

        public double ImageOpacity
        {
            get => imageOpacity;
            set { imageOpacity = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity))); }
        }

        ColorPickerItem(string colorCode, bool picked)
        {
            ColorCode = colorCode;
            ImageOpacity = picked ? 1 : 0;
        }

        /// <summary>The colours, the given one ticked.</summary>
        public static List<ColorPickerItem> List(string picked)
        {
            return Palette.Select(c => new ColorPickerItem(c, string.Equals(c, picked, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        /// <summary>Moves the tick to the picked colour.</summary>
        public static void Mark(IEnumerable<ColorPickerItem> items, ColorPickerItem picked)
        {
            foreach (var item in items)
                item.ImageOpacity = item == picked ? 1 : 0;
        }
    }
}
