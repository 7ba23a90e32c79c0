using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Visualization.Layouter;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    /// This converter is used to show/hide properties in the property control
    /// </summary>
    public class BusNavigatorArrayInstrumentExpandableObjectConverter : InstrumentRootConverter
    {
        /// <summary>
        /// Query whether the converter supports properties
        /// </summary>
        /// <param name="context"> See base class </param>
        /// <returns> boolean yes = true </returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Configure the visible properties of ArrayInstrument
        /// </summary>
        /// <remarks>
        /// Show the PositionWrapper properties, when the instrument has no parent
        /// Hide unavailable properties
        /// </remarks>
        /// <param name="context"> See base class </param>
        /// <param name="value">
        /// The ArrayInstrument instance that need to be modified
        /// </param>
        /// <param name="attributes"> See base class </param>
        /// <returns> The modified property descriptor collection </returns>
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context, 
            object value,
            System.Attribute[] attributes)
        {
            // Descriptors are copied into a new list, so removing a name here never alters the
            // base collection.
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            PropertyDescriptorCollection col = base.GetProperties(context, value, attributes);
            // For any value that is not a BusNavigatorInstrument, including null, the loop is
            // skipped and an empty collection is returned, so the panel shows nothing.
            BusNavigatorInstrument instrument = value as BusNavigatorInstrument;
            if (instrument != null)
            {
                foreach(PropertyDescriptor pd in col)
                {
                    if (pd.Name == "PositionWrapper")
                    {
                        // The position editor is offered only for a top-level instrument; once it
                        // has a parent, its placement is left to the parent layout.
                        if (((InstrumentCore)instrument).Parent == null)
                        {
                            list.Add(pd);
                        }
                    }
                    else if (
                        pd.Name != "CaptionCollectionPropertyAccess" &&
                        pd.Name != "UseCustomColors" &&
                        pd.Name != "UseCustomFonts" &&
                        pd.Name != "Name")
                    {
                        list.Add(pd);
                    }
                }
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }
    }
}
