// Stand-in for FairyGUI.Utils.XML: the description of a component handed to ConstructFromXML.
using System.Text.Json;

namespace FairyGUI.Utils
{
    public class XML
    {
        internal readonly JsonElement desc;

        internal XML(JsonElement desc)
        {
            this.desc = desc;
        }
    }
}
