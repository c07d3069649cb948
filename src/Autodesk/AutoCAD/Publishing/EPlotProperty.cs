/*
 * Describes one property as name, value, type, units and category strings plus its own attribute
 * collection. Both constructors create that collection, so Attributes is never null. The two Add
 * methods append to it: one takes a ready attribute and the other builds one from four strings.
 */
using System;

namespace Autodesk.AutoCAD.Publishing
{
    using Autodesk.AutoCAD.Runtime;

    public sealed class EPlotProperty
    {
        private string m_name;
        private string m_value;
        private string m_type;
        private string m_units;
        private string m_category;
        private EPlotAttributeCollection m_attributes;

        /// <summary>
        /// Type, units and category start null; set them through their properties.
        /// </summary>
        public EPlotProperty(string name, string val)
        {
            m_name = name;
            m_value = val;
            m_type = null;
            m_units = null;
            m_category = null;
            m_attributes = new EPlotAttributeCollection();
        }

        public EPlotProperty()
        {
            m_name = null;
            m_value = null;
            m_type = null;
            m_units = null;
            m_category = null;
            m_attributes = new EPlotAttributeCollection();
        }

        public string Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public string Units
        {
            get
            {
                return m_units;
            }
            set
            {
                m_units = value;
            }
        }

        public string Category
        {
            get
            {
                return m_category;
            }
            set
            {
                m_category = value;
            }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Returns the live collection, so changes made through it become part of this property.
        /// </summary>
        public EPlotAttributeCollection Attributes => m_attributes;

        public void AddEplotAttribute(EPlotAttribute att)
        {
            // The collection's Add drops a null attribute.
            m_attributes.Add(att);
            GC.KeepAlive(this);
        }

        public void AddEPlotAttribute(string ns, string nsUrl, string attName, string attValue)
        {
            // The new attribute is never null, so it is appended even when every string argument
            // is null.
            EPlotAttribute attr = new EPlotAttribute(ns, nsUrl, attName, attValue);
            m_attributes.Add(attr);
            GC.KeepAlive(this);
        }
    }
}
