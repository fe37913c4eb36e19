// Stand-in for the CSCallLua example class shipped with xLua, whose interface ItfD the generated CSCallLuaItfDBridge implements.
public class CSCallLua
{
    [XLua.CSharpCallLua]
    public interface ItfD
    {
        int f1 { get; set; }
        int f2 { get; set; }
        int add(int a, int b);
    }
}
