using System.Configuration;

namespace DatabaseComponents
{
    /// <summary>
    /// Reads the connection string and the shop's settings from the calling program's config
    /// file (web.config of the site, App.config of a console program)
    /// </summary>
    public static class EshopConfiguration
    {
        // the connection string named EshopConnection
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["EshopConnection"].ConnectionString; }
        }

        // how many products a page of a list shows
        public static int ProductsPerPage
        {
            get { return int.Parse(ConfigurationManager.AppSettings["ProductsPerPage"]); }
        }

        // how many characters of a description the lists show
        public static int ProductDescriptionLength
        {
            get { return int.Parse(ConfigurationManager.AppSettings["ProductDescriptionLength"]); }
        }

        // how many days the cart cookie lasts
        public static int CartPersistDays
        {
            get { return int.Parse(ConfigurationManager.AppSettings["CartPersistDays"]); }
        }
    }
}
