// Stand-in for Odin Inspector (Sirenix.OdinInspector): attributes that only hold their values.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Only Gigantic is defined in this stub; Odin's ButtonSizes also has Small, Medium and Large.
    /// </summary>
    public enum ButtonSizes
    {
        Gigantic
    }

    /// <summary>
    /// Only Info is defined in this stub; Odin's InfoMessageType also has None, Warning and Error.
    /// </summary>
    public enum InfoMessageType
    {
        Info
    }

    /// <summary>
    /// Only Left is defined in this stub; Odin's TitleAlignments also has Centered, Right and
    /// Split.
    /// </summary>
    public enum TitleAlignments
    {
        Left
    }

    public class BoxGroupAttribute : Attribute
    {
        public string GroupName { get; }
        public bool ShowLabel { get; }
        public bool CenterLabel { get; }
        public float Order { get; }

        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0f)
        {
            GroupName = group;
            ShowLabel = showLabel;
            CenterLabel = centerLabel;
            Order = order;
        }
    }

    public class ButtonAttribute : Attribute
    {
        public string Name { get; }
        public ButtonSizes Size { get; }

        public ButtonAttribute()
        {
        }

        public ButtonAttribute(string name, ButtonSizes buttonSize)
        {
            Name = name;
            Size = buttonSize;
        }
    }

    public class EnableIfAttribute : Attribute
    {
        public string Condition { get; }

        public EnableIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    public class GUIColorAttribute : Attribute
    {
        public float R { get; }
        public float G { get; }
        public float B { get; }
        public float A { get; }

        public GUIColorAttribute(float r, float g, float b, float a = 1f)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    public class InfoBoxAttribute : Attribute
    {
        public string Message { get; }
        public InfoMessageType InfoMessageType { get; }
        public string VisibleIf { get; }

        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info, string visibleIfMemberName = null)
        {
            Message = message;
            InfoMessageType = infoMessageType;
            VisibleIf = visibleIfMemberName;
        }
    }

    public class LabelTextAttribute : Attribute
    {
        public string Text { get; }

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public float MinValue { get; }
        public float MaxValue { get; }
        public bool ShowFields { get; }

        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ShowFields = showFields;
        }
    }

    public class MinValueAttribute : Attribute
    {
        public double MinValue { get; }

        public MinValueAttribute(double minValue)
        {
            MinValue = minValue;
        }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class RequiredAttribute : Attribute
    {
    }

    /// <summary>
    /// May be stacked on one member (FightLogicHandler uses two).
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public string Condition { get; }
        public object Value { get; }
        public bool Animate { get; }

        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }

        public ShowIfAttribute(string condition, object optionalValue, bool animate = true)
        {
            Condition = condition;
            Value = optionalValue;
            Animate = animate;
        }
    }

    public class ShowIfGroupAttribute : Attribute
    {
        public string GroupId { get; }
        public bool Animate { get; }
        public string Condition { get; set; }
        public object Value { get; set; }

        public ShowIfGroupAttribute(string path, bool animate = true)
        {
            GroupId = path;
            Animate = animate;
        }
    }

    public class TitleAttribute : Attribute
    {
        public string Title { get; }
        public string Subtitle { get; }
        public TitleAlignments TitleAlignment { get; }
        public bool HorizontalLine { get; }
        public bool Bold { get; }

        public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left, bool horizontalLine = true, bool bold = true)
        {
            Title = title;
            Subtitle = subtitle;
            TitleAlignment = titleAlignment;
            HorizontalLine = horizontalLine;
            Bold = bold;
        }
    }

    public class TitleGroupAttribute : Attribute
    {
        public string GroupId { get; }
        public string Subtitle { get; }
        public TitleAlignments Alignment { get; }
        public bool HorizontalLine { get; }
        public bool BoldTitle { get; }
        public bool Indent { get; }
        public float Order { get; }

        public TitleGroupAttribute(string title, string subtitle = null, TitleAlignments alignment = TitleAlignments.Left, bool horizontalLine = true, bool boldTitle = true, bool indent = false, float order = 0f)
        {
            GroupId = title;
            Subtitle = subtitle;
            Alignment = alignment;
            HorizontalLine = horizontalLine;
            BoldTitle = boldTitle;
            Indent = indent;
            Order = order;
        }
    }
}
