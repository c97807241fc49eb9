/*
 * Holds the six relative-definition texts of a to-ground platform: platform, fill and cut, each
 * for the left/outer and the right/inner side. Each text property is the serialized face of a
 * lazily created RelativeDefinition. Reading it returns AllText, and writing it reloads the
 * definition completely. A default copy is kept in a file under the data path, which
 * CreateDefault, SaveAsDefault and LoadFromDefault read and write.
 */
using NETUtils.Geometry.Relative;
using Sylarel.Digger;
using NETUtils.Utils;
using System;
using System.Xml.Serialization;
using NETUtils.Geometry;
using NETUtils;
using Sylarel.Digger.PntBased;

namespace Sylarel.Digger.ToGround
{
    public class ToGroundDetails
    {
        /// <summary>
        /// The path is rebuilt from SettingsNET.defaultDataPath on every read.
        /// </summary>
        static string _default_fn { get { return SettingsNET.defaultDataPath + "\\NCDIGGER_DefaultDef.xml"; } }
        internal static ToGroundDetails CreateDefault()
        {
            var fn = _default_fn;
            if (!fn.FileExists())
            {
                // The embedded default is written only when the file is absent, so an edited
                // default file is kept.
                Shared.Save2File(fn, Properties.Resources.NCDIGGER_DefaultDef);
            }
            ToGroundDetails tmpDef;
            if(Shared.TryDeserializeFromFile(fn, out tmpDef))
            {
                return tmpDef;
            }
            // A default file that will not deserialize gives blank details instead of an
            // exception.
            return new ToGroundDetails();
        }

        internal void SaveAsDefault()
        {
            // A fresh base-type instance is saved, so subclass data such as point-based index and
            // distance is not written into the default file.
            var tmpDef = new ToGroundDetails();
            Shared.NETCloneTo(this, tmpDef);
            tmpDef.SerializeToFile(_default_fn);
        }

        internal void LoadFromDefault()
        {
            // Copies into this instance, so references to it held elsewhere see the default
            // values.
            ToGroundDetails.CreateDefault().CloneTo(this);
        }

        #region Ctor

        public ToGroundDetails()
        {
        }

        #endregion


        /// <summary>
        /// These stay null until their wrapper property is first read.
        /// </summary>
        RelativeDefinition _PlatformDefinition_LeftOut;
        RelativeDefinition _PlatformDefinition_RightIn;
        RelativeDefinition _FillDefinition_LeftOut;
        RelativeDefinition _FillDefinition_RightIn;
        RelativeDefinition _CutDefinition_LeftOut;
        RelativeDefinition _CutDefinition_RightIn;

        public string Platform_LeftOut
        {
            get { return this.PlatformDefinition_LeftOut.AllText; }
            // Complete loading replaces the whole definition with the new text.
            set { this.PlatformDefinition_LeftOut.LoadFrom(value, LoadingMode.Complete); }
        }
        /// <summary>
        /// Kept out of XML so that only the text form is serialized and re-parsed on load.
        /// </summary>
        [XmlIgnore]
        public RelativeDefinition PlatformDefinition_LeftOut
        {
            get
            {
                if (this._PlatformDefinition_LeftOut == null)
                    this._PlatformDefinition_LeftOut = new RelativeDefinition();
                return this._PlatformDefinition_LeftOut;
            }
        }
        public string Platform_RightIn
        {
            get { return this.PlatformDefinition_RightIn.AllText; }
            set { this.PlatformDefinition_RightIn.LoadFrom(value, LoadingMode.Complete); }
        }
        [XmlIgnore]
        public RelativeDefinition PlatformDefinition_RightIn
        {
            get
            {
                if (this._PlatformDefinition_RightIn == null)
                    this._PlatformDefinition_RightIn = new RelativeDefinition();
                return this._PlatformDefinition_RightIn;
            }
        }

        public string Fill_LeftOut
        {
            get { return this.FillDefinition_LeftOut.AllText; }
            set { this.FillDefinition_LeftOut.LoadFrom(value, LoadingMode.Complete); }
        }
        [XmlIgnore]
        public RelativeDefinition FillDefinition_LeftOut
        {
            get
            {
                if (this._FillDefinition_LeftOut == null)
                    this._FillDefinition_LeftOut = new RelativeDefinition();
                return this._FillDefinition_LeftOut;
            }
        }
        public string Fill_RightIn
        {
            get { return this.FillDefinition_RightIn.AllText; }
            set { this.FillDefinition_RightIn.LoadFrom(value, LoadingMode.Complete); }
        }
        [XmlIgnore]
        public RelativeDefinition FillDefinition_RightIn
        {
            get
            {
                if (this._FillDefinition_RightIn == null)
                    this._FillDefinition_RightIn = new RelativeDefinition();
                return this._FillDefinition_RightIn;
            }
        }

        public string Cut_LeftOut
        {
            get { return this.CutDefinition_LeftOut.AllText; }
            set { this.CutDefinition_LeftOut.LoadFrom(value, LoadingMode.Complete); }
        }
        [XmlIgnore]
        public RelativeDefinition CutDefinition_LeftOut
        {
            get
            {
                if (this._CutDefinition_LeftOut == null)
                    this._CutDefinition_LeftOut = new RelativeDefinition();
                return this._CutDefinition_LeftOut;
            }
        }
        public string Cut_RightIn
        {
            get { return this.CutDefinition_RightIn.AllText; }
            set { this.CutDefinition_RightIn.LoadFrom(value, LoadingMode.Complete); }
        }
        [XmlIgnore]
        public RelativeDefinition CutDefinition_RightIn
        {
            get
            {
                if (this._CutDefinition_RightIn == null)
                    this._CutDefinition_RightIn = new RelativeDefinition();
                return this._CutDefinition_RightIn;
            }
        }

        public bool IsEquivalentTo(ToGroundDetails def)
        {
            // Texts are compared ignoring case under the current culture, and def must not be
            // null.
            if (!Platform_LeftOut.Equals(def.Platform_LeftOut, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!Fill_LeftOut.Equals(def.Fill_LeftOut, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!Cut_LeftOut.Equals(def.Cut_LeftOut, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!Platform_RightIn.Equals(def.Platform_RightIn, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!Fill_RightIn.Equals(def.Fill_RightIn, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!Cut_RightIn.Equals(def.Cut_RightIn, StringComparison.CurrentCultureIgnoreCase))
                return false;
            return true;
        }

        public virtual object Clone()
        {
            // Copies through an XML round trip, so only serialized members survive and the parsed
            // definitions are rebuilt from their texts.
            return this.NETClone_ByXMLSerialization();
        }

        public void CloneTo(ToGroundDetails def)
        {
            this.NETCloneTo(def);
        }

        public override string ToString()
        {
            // The same localized label is returned for every instance, whatever its contents.
            return "[" + global::MultiLang.ml.ml_string(138, "Genel Tanım") + "]";
        }
    }
}
