namespace __ASP {
    
    
    /// <summary>
    /// FastObjectFactory_app_web_2hsj0hpz class.
    /// </summary>
    /// <remarks>
    /// Used by <see cref="System.Web.Compilation.CachingCompiler.FastObjectFactoryCache"/>.
    /// </remarks>
    internal class FastObjectFactory_app_web_2hsj0hpz {
        
        /// <summary>
        /// The private constructor stops instances from being created. The class serves only as a
        /// holder for its static factory method.
        /// </summary>
        private FastObjectFactory_app_web_2hsj0hpz() {
        }
        
        /// <summary>
        /// Instantiates an instance of <see cref="ASP.configuration_itassetdataplatform_default_aspx"/>.
        /// </summary>
        /// <returns>
        /// Instance of <see cref="ASP.configuration_itassetdataplatform_default_aspx"/>.
        /// </returns>
        private static object @Create_ASP_configuration_itassetdataplatform_default_aspx() {
            // This creates the page with a direct constructor call instead of reflection. It runs
            // on every request the page handles.
            return new ASP.configuration_itassetdataplatform_default_aspx();
        }
    }
}
