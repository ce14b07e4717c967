/*
 * Binds a report to one plant document. Its name gets the plant's name appended, and building
 * first runs the template through PreProcessor.
 */
using System;
using Jaldeto.Facade;
using System.IO;

namespace Jaldeto.Reports 
{
   public abstract class PlantDocumentReport : ReportBase
   {
      protected PlantDocument m_plantDoc;
      
      public PlantDocumentReport(string name, PlantDocument plantDoc) : base(name)
      {
         m_plantDoc = plantDoc;
      }

      public override string ReportName
      {
         get
         {
            return String.Format("{0} - {1}", base.ReportName, m_plantDoc.PlantName);
         }
      }

      /// <summary>
      /// The expanded template is a temporary file. Counters are reset, and this object is the
      /// processor's callback only while the build runs; the temporary file is deleted afterwards.
      /// </summary>
      public override void BuildReport(string templateFile)
      {
         PreProcessor pp = new PreProcessor(m_plantDoc, templateFile);
         string sTempName = pp.Process();

         m_reportProcessor.Info.Template = templateFile;
         m_TextsPocessed = 0;
         m_ImagesPocessed = 0;
         m_TablesPocessed = 0;
         m_reportProcessor.Callback = this;
         m_reportProcessor.BuildFromTemplate(sTempName);
         m_reportProcessor.Callback = null;

         File.Delete(sTempName);
      }

      public virtual bool IsEditSettingsSupported
      {
         get
         {
            return false;
         }
      }
   }
}
