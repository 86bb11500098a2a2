/*
 * Validates project inputs before a calculation and reports each problem as an error message
 * through OutputManager, with the text taken from the word table. The checks are independent, so
 * one call can report several errors, and nothing is returned or thrown.
 */
using System.Collections.Generic;
using ETICS.Project;
using OutputManager;
using Helper;

namespace ETICS
{
    public static class Prechecks
    {
        private static List<string> errors;

        public static void StartPrechecks(Base projectData)
        {
            errors = new List<string>();

            // The null test comes first so thickness is read only when a base material exists; a
            // missing material reports one message, not two.
            if (projectData.baseMaterial == null)
            {         
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1070"));
            }
            else if (projectData.baseMaterial.thickness < 40)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1071"));
            }

            // Zero and negative values alike count as missing, here and in the spacing, edge
            // distance and load checks below.
            if (projectData.projectArea.eticsLayers.hd <= 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1072"));
            }

            if (projectData.projectArea.layout.s1 <= 0 || projectData.projectArea.layout.s2 <= 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1073"));
            }

            if (projectData.projectArea.layout.cMin <= 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1074"));
            }

            // The profile thickness is required only for the PROFILES application type and ignored for
            // the others.
            if (projectData.applicationType == ApplicationType.PROFILES && projectData.projectArea.eticsLayers.tProfile <= 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1075"));
            }

            if (projectData.loads.N <= 0)
            {
                OutputManager.OutputManager.AddMessage(Level.Error, Helper.Helper.getWords("1076"));
            }
        }
    }
}
