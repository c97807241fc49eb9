/*
 * Looks up localized strings in the assembly's embedded MultiLang resource table by numeric ID,
 * using the current thread's UI culture. The static constructor creates the shared ResourceManager
 * once. ml_UseCulture changes the thread culture that later lookups on that thread use.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

internal class Localizer
{
	private static string RootNamespace;
  	private static ResourceManager ResMgr;
  	public static string[] SupportedCultures;

 	static Localizer()
	{
    	Localizer.RootNamespace = "Sylarel.Modules";
  		Localizer.SupportedCultures = new string[5] {
  			"en",			  	// english
  			"pl",			  	// polish
			"ru",				// russian
			"tr",				// turkish
			"az-Latn-AZ"		// azeri
  		};
	        if (Localizer.RootNamespace.Length>0)
		        Localizer.ResMgr = new ResourceManager(Localizer.RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
  			else
	       	    Localizer.ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
  }

   // hangi dile ihtiyacimiz varsa onu kulanir
  public static void ml_UseCulture(CultureInfo ci)
  {
    Thread.CurrentThread.CurrentUICulture = ci;
  }

  public static string ml_string(int StringID, string Text)
  {
      return Localizer.ml_resource(StringID);
  }

  public static string ml_resource(int StringID)
  {
        // ID 7 is looked up under the key "_7"; if the key is missing, ResourceManager.GetString
        // returns null.
        return ResMgr.GetString("_" + StringID);
  }
}
