namespace __ASP {
    /// <summary>
    /// Summary description for FastObjectFactory.
    /// </summary>
    internal class FastObjectFactory_app_web_qfuqcs4s {
        
        private FastObjectFactory_app_web_qfuqcs4s() {
        }
        
        /// <summary>
        /// Returns an instance of the specified type.
        /// </summary>
        private static object Create_ASP_configuration_itassetdataplatform_default_aspx() {
            return new ASP.configuration_itassetdataplatform_default_aspx();
        }
    }
}
