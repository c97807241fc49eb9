/*
 * Wraps the platform's definition chooser dialog so the user can pick a platform, cut or fill
 * definition. Edit picks a localized title for the type, and Show uses it as the root category
 * filter. Show builds the dialog and, when a prjDefs callback is given, adds categories listing
 * the definitions the project already uses. It then opens the dialog with the host's project and
 * definition file names. Category nodes are created only when a first unique definition arrives,
 * so an empty list adds no category.
 */
using MultiLang;
using Netpro.PlatformDefinitions;
using Netpro.PlatformDefinitions.PD_File;
using NETUtils;
using NETUtils.MathNET;
using System;
using System.Collections.Generic;

namespace Sylarel.Digger.Utils
{
    public class PD_Chooser
    {
        public enum PDType
        {
            Platform = 0,
            Cut = 1,
            Fill = 2
        }

        public enum PDSide
        {
            Both = 0,
            Left = 1,
            Right = 2
        }

        /// <summary>
        /// An unknown type throws before any dialog opens.
        /// </summary>
        public static bool Edit(int handle, PD_Chooser.PDType type, PD_Chooser.PDSide initialDisplaySide,
            string initialDefinition, out string value, prjDefHandler prjDefs)
        {
            string title = string.Empty;
            switch (type)
            {
                case PD_Chooser.PDType.Platform:
                    title = ml.ml_string(105, "Platform");
                    break;
                case PD_Chooser.PDType.Cut:
                    title = ml.ml_string(106, "Yarma");
                    break;
                case PD_Chooser.PDType.Fill:
                    title = ml.ml_string(107, "Dolgu");
                    break;
                default:
                    throw new NotImplementedException();
            }
            bool result = PD_Chooser.Show(handle, NetproManager.Manager.PDFileName, title, initialDefinition, initialDisplaySide, out value, string.Empty, prjDefs);
            // The D substitutions run whatever the dialog returns, with the -D form replaced
            // before the bare D; both become -2.
            value = MathParser.ReplaceVariable(value, "-D", "-2");
            value = MathParser.ReplaceVariable(value, "D", "-2");
            return result;
        }

        /// <summary>
        /// Runs only while cat is still null: it creates the category with the given name and side
        /// and attaches it to the parent, creating the parent's list if needed. Later calls with
        /// the same ref do nothing.
        /// </summary>
        private static void createOrGetCat(Netpro.PlatformDefinitions.PD_Chooser parent, int initialDisplaySide, ref PD_File_Category cat, string name)
        {
            if (cat == null)
            {
                cat = new PD_File_Category();
                cat.Name = name;
                cat.Side = initialDisplaySide;
                cat.SubCategories = new List<PD_File_Category>();
                if (parent.CustomCategories == null)
                {
                    parent.CustomCategories = new List<PD_File_Category>();
                }
                parent.CustomCategories.Add(cat);
            }
        }

        /// <summary>
        /// A single call creates both levels when needed. name labels the parent category; the
        /// subcategory always gets the localized "definitions in the project" label.
        /// </summary>
        private static void createOrGetSub(Netpro.PlatformDefinitions.PD_Chooser parent, int initialDisplaySide, ref PD_File_Category cat, ref PD_File_Category sub, string name)
        {
            if (sub == null)
            {
                createOrGetCat(parent, initialDisplaySide, ref cat, name);
                sub = new PD_File_Category();
                sub.Side = initialDisplaySide;
                sub.Name = ml.ml_string(108, "Proje'deki Tanımlar");
                sub.Definitions = new List<PD_File_Definition>();
                cat.SubCategories.Add(sub);
            }
        }

        /// <summary>
        /// Any earlier custom categories are dropped. Duplicates are skipped and first-seen order
        /// is kept: platform definitions ["A","B","A"] give A then B under one platform category.
        /// </summary>
        private static void createCustomDefs(Netpro.PlatformDefinitions.PD_Chooser parent, int initialDisplaySide, IEnumerable<string> prj_platDefs, IEnumerable<string> prj_cutDefs, IEnumerable<string> prj_fillDefs)
        {
            parent.CustomCategories = new List<PD_File_Category>();
            PD_File_Category platForm_cat = null;
            PD_File_Category cut_cat = null;
            PD_File_Category fill_cat = null;
            PD_File_Category platForm_sub = null;

            var platDefUniq = new Dictionary<string, bool>();

            foreach (string text in prj_platDefs)
            {
                if (!platDefUniq.ContainsKey(text))
                {
                    platDefUniq.Add(text, true);
                    createOrGetSub(parent, initialDisplaySide, ref platForm_cat, ref platForm_sub, ml.ml_string(109, "PLATFORM"));
                    PD_File_Definition item = PD_File_Definition.Create(text);
                    item.Statement = ml.ml_string(110, "Proje'den kullanılmış tanım.");
                    item.Name = text;
                    platForm_sub.Definitions.Add(item);
                }
            }
            PD_File_Category cut_sub = null;
            var cutDefUniq = new Dictionary<string, bool>();
            foreach (string text in prj_cutDefs)
            {
                if (!cutDefUniq.ContainsKey(text))
                {
                    cutDefUniq.Add(text, true);
                    createOrGetSub(parent, initialDisplaySide, ref cut_cat, ref cut_sub, ml.ml_string(111, "YARMA"));
                    PD_File_Definition item = PD_File_Definition.Create(text);
                    item.Statement = ml.ml_string(110, "Proje'den kullanılmış tanım.");
                    item.Name = text;
                    cut_sub.Definitions.Add(item);
                }
            }
            PD_File_Category fill_sub = null;
            var fillDefUniq = new Dictionary<string, bool>();
            foreach (string text in prj_fillDefs)
            {
                if (!fillDefUniq.ContainsKey(text))
                {
                    fillDefUniq.Add(text, true);
                    createOrGetSub(parent, initialDisplaySide, ref fill_cat, ref fill_sub, ml.ml_string(112, "DOLGU"));
                    PD_File_Definition item = PD_File_Definition.Create(text);
                    item.Statement = ml.ml_string(110, "Proje'den kullanılmış tanım.");
                    item.Name = text;
                    fill_sub.Definitions.Add(item);
                }
            }
        }

        /// <summary>
        /// With a null prjDefs the dialog shows no project categories; otherwise the callback runs
        /// once and returns all three sequences.
        /// </summary>
        private static bool Show(int handle, string fileName, string rootCategoryFilter, string initialDefinition, PD_Chooser.PDSide initialDisplaySide, out string result, string windowCaption, prjDefHandler prjDefs)
        {
            Netpro.PlatformDefinitions.PD_Chooser pD_Chooser = new Netpro.PlatformDefinitions.PD_Chooser();
            if (prjDefs != null)
            {
                prjDefs(out var prj_platDefs, out var prj_cutDefs, out var prj_fillDefs);
                PD_Chooser.createCustomDefs(pD_Chooser, (int)initialDisplaySide, prj_platDefs, prj_cutDefs, prj_fillDefs);
            }
            return pD_Chooser.Show(NetproManager.Manager.PRJFileName, handle, fileName, rootCategoryFilter, initialDefinition, initialDisplaySide, out result, windowCaption);
        }

        /// <summary>
        /// Supplies the platform, cut and fill definitions already used in the project.
        /// </summary>
        public delegate void prjDefHandler(out IEnumerable<string> prj_platDefs, out IEnumerable<string> prj_cutDefs, out IEnumerable<string> prj_fillDefs);
    }
}
