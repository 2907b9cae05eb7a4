/*
 * Declares a web user class with only a parameterless constructor.
 */
namespace FolderSizeCalc.info.data.web.classes
{
    public class WebUser
    {
        public WebUser() { }
    }
}
