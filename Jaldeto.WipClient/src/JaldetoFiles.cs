/*
 * Holds the report pack, zipped report pack and plant template extensions, and builds file-dialog
 * filter strings from them using resource display names, with an all-files entry last.
 */
using Jaldeto.WipClient.Properties;



namespace Jaldeto.WipClient

{

 internal class JaldetoFiles

 {

	 #region constants

	 internal const string ReportPackExtension = "brp";

	 internal const string ReportPackZipExtension = "brpz";

	 internal const string PlantTemplateExtension = "bmat";

	 #endregion



	 #region properties

	 internal static string ReportPackFilter
	 {
	   get
	   {
	     // Yields three name|pattern pairs in order: zipped pack (*.brpz), pack (*.brp), then all
	     // files.
	     return string.Format("{0}|*." + ReportPackZipExtension + "|{1}|*." + ReportPackExtension + "|{2}|*.*", 
	       StringResources.ReportPackZipFile, StringResources.ReportPackFile, StringResources.AllFiles);
	   }
	 }

	 internal static string PlantTemplateFilter
	 {
		 get
		 {
			 return string.Format("{0}|*." + PlantTemplateExtension + "|{1}|*.*",
				 StringResources.PlantTemplateFile, StringResources.AllFiles);
		 }
	 }

	 #endregion

 }

}
