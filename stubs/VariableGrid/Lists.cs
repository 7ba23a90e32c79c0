// Stand-in for the host's VariableGrid: LED state lists, selection lists (mappings) and grid colours.
using System;
using System.Collections.Generic;
using System.Drawing;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Visualization.Instruments.VariableGrid.Cell;

namespace torneTec.Visualization.Instruments.VariableGrid.API
{
    [Serializable]
    public class GridColor : IColor
    {
        public GridColor(byte red, byte green, byte blue)
        {
            Set(red, green, blue);
        }

        public byte Red { get; private set; }

        public byte Green { get; private set; }

        public byte Blue { get; private set; }

        public void Set(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Color ToColor()
        {
            return Color.FromArgb(Red, Green, Blue);
        }
    }

    [Serializable]
    public class LEDState : ILEDState
    {
        private readonly GridColor color = new GridColor(0, 255, 0);

        public IColor Color
        {
            get { return color; }
        }

        public bool IncludeMin { get; set; }

        public bool IncludeMax { get; set; }

        public double RangeMinConverted { get; set; }

        public double RangeMaxConverted { get; set; }

        public double RangeMinSource { get; set; }

        public double RangeMaxSource { get; set; }

        public bool Matches(double value, bool source)
        {
            double min = source ? RangeMinSource : RangeMinConverted;
            double max = source ? RangeMaxSource : RangeMaxConverted;
            return (IncludeMin ? value >= min : value > min) && (IncludeMax ? value <= max : value < max);
        }
    }

    [Serializable]
    public class LEDStateList : ILEDStateList
    {
        private readonly List<LEDState> states = new List<LEDState>();
        private readonly GridColor defaultColor = new GridColor(0, 0, 0);

        public IColor DefaultColor
        {
            get { return defaultColor; }
        }

        public int Count
        {
            get { return states.Count; }
        }

        public ILEDState Add()
        {
            return Insert(states.Count);
        }

        public ILEDState Insert(int index)
        {
            var s = new LEDState();
            states.Insert(index, s);
            return s;
        }

        public ILEDState Get(int index)
        {
            return states[index];
        }

        public int GetIndexOf(ILEDState state)
        {
            return states.IndexOf(state as LEDState);
        }

        public void Remove(int index)
        {
            states.RemoveAt(index);
        }

        /// <summary>The colour of the first state the value falls in, else the default colour.</summary>
        public Color ColorOf(double value, bool source)
        {
            foreach (var s in states)
            {
                if (s.Matches(value, source))
                    return ((GridColor)s.Color).ToColor();
            }
            return defaultColor.ToColor();
        }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.Cell
{
    public interface ISelectionItem
    {
        string Text { get; set; }
        double SendValueConverted { get; set; }
        double SendValueSource { get; set; }
        double MinConverted { get; set; }
        double MaxConverted { get; set; }
        double MinSource { get; set; }
        double MaxSource { get; set; }
        bool MinIncluded { get; set; }
        bool MaxIncluded { get; set; }
    }

    public interface ISelectionList
    {
        int Count { get; }
        ISelectionItem Item(int index);
        void Add();
        void Remove(int index);
    }

    [Serializable]
    public class SelectionItem : ISelectionItem
    {
        public string Text { get; set; }

        public double SendValueConverted { get; set; }

        public double SendValueSource { get; set; }

        public double MinConverted { get; set; }

        public double MaxConverted { get; set; }

        public double MinSource { get; set; }

        public double MaxSource { get; set; }

        public bool MinIncluded { get; set; } = true;

        public bool MaxIncluded { get; set; } = true;

        public bool Matches(double value, bool source)
        {
            double min = source ? MinSource : MinConverted;
            double max = source ? MaxSource : MaxConverted;
            return (MinIncluded ? value >= min : value > min) && (MaxIncluded ? value <= max : value < max);
        }
    }

    [Serializable]
    public class SelectionList : ISelectionList
    {
        private readonly List<SelectionItem> items = new List<SelectionItem>();

        public int Count
        {
            get { return items.Count; }
        }

        public ISelectionItem Item(int index)
        {
            return items[index];
        }

        public void Add()
        {
            items.Add(new SelectionItem { Text = "Item" + items.Count });
        }

        public void Remove(int index)
        {
            items.RemoveAt(index);
        }

        public void AddMapping(string text, double min, double max, bool minIncluded, bool maxIncluded, double send)
        {
            items.Add(new SelectionItem
            {
                Text = text,
                MinConverted = min, MinSource = min,
                MaxConverted = max, MaxSource = max,
                MinIncluded = minIncluded, MaxIncluded = maxIncluded,
                SendValueConverted = send, SendValueSource = send,
            });
        }

        /// <summary>The first item whose range holds the value, or null.</summary>
        public SelectionItem Find(double value, bool source)
        {
            return items.Find(i => i.Matches(value, source));
        }

        public IEnumerable<SelectionItem> Items
        {
            get { return items; }
        }
    }
}
