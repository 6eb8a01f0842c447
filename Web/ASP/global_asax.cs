namespace ASP
{
    /// <summary>
    /// The application class. The files name it both as ASP.global_asax and as global::global_asax;
    /// this is the one type (see the README), and callers of the other spelling point here.
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
