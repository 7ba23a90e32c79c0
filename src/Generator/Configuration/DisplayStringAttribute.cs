/*
 * Lets enum fields carry a display label through DisplayStringAttribute. GetDisplayString reads
 * that label by reflection and falls back to the enum name when the field has none.
 */
using System;
using System.Reflection;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration
{
  [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
  public class DisplayStringAttribute : Attribute
  {
    private string displayString;

    public DisplayStringAttribute(string displayString)
    {
      this.displayString = displayString;
    }

    public string DisplayString
    {
      get { return displayString; }
    }
  }

  public static class Extensions
  {
    public static string GetDisplayString(this Enum value)
    {
      Type type = value.GetType();
      // Only a single named member works here; for a combined or unnamed value ToString gives no
      // field name, GetField returns null, and the next line throws.
      FieldInfo fieldInfo = type.GetField(value.ToString());
      DisplayStringAttribute[] attribs = fieldInfo.GetCustomAttributes(
        typeof(DisplayStringAttribute), false) as DisplayStringAttribute[];
      // AllowMultiple permits several labels on one field, but only the first one returned is
      // used.
      return attribs.Length > 0 ? attribs[0].DisplayString : value.ToString();
    }
  }
}
