// Stand-in for FairyGUI.Utils.XML: the description of a component handed to ConstructFromXML.
namespace FairyGUI.Utils
{
    public class XML
    {
        internal XML()
        {
        }
    }
}
