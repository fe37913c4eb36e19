/*
 * Checks how LuaConfigParser turns a Lua table file into a dictionary of row objects. The file has
 * a fields list naming the columns, one Lua array per row, and an index mapping each key to a
 * row's position. Each cell is set on the row property of the same name and converted to that
 * property's type. IS_AB_MODE is off, so the parser reads the loose .lua file that Table writes
 * under the data folder. The second test reads a two-key table through ConfigManager.GetHeroRank.
 */
using System.Collections.Generic;
using ElsaNo;
using Xunit;

namespace Game.Tests.Framework
{
    // A row class with a property of every type a table column can have.
    public class FormRow
    {
        /// <summary>
        /// The setters are private, yet the parser still fills every property.
        /// </summary>
        public int id { get; private set; }
        public uint count { get; private set; }
        public float rate { get; private set; }
        public bool on { get; private set; }
        public string name { get; private set; }
        public string bare { get; private set; }
        public List<int> ids { get; private set; }
        public List<float> rates { get; private set; }
        public List<string> names { get; private set; }
        public Vector2_Int cell { get; private set; }
        public Vector3_Int cell3 { get; private set; }
        public Vector2_Float pos { get; private set; }
        public Vector3_Float pos3 { get; private set; }
        public List<Vector2_Int> cells { get; private set; }
        public List<Vector3_Float> path { get; private set; }
        public Dictionary<string, int> stats { get; private set; }
        public Dictionary<string, string> labels { get; private set; }
        /// <summary>
        /// Starts at 7, so a nil cell can be seen to leave the initialized value in place.
        /// </summary>
        public int keep { get; private set; } = 7;
    }

    [Collection("Framework")]
    public class ConfigTableTests : EngineTest
    {
        public ConfigTableTests()
        {
            // With bundle mode off, tables come from the loose files written by Table rather than
            // from bundles.
            ResMgr.IS_AB_MODE = false;
        }

        void Table(string name, string text)
        {
            // The folder under the test's data directory where the parser looks for a table by
            // name.
            Write("data/_LuaScripts/DataTable/" + name + ".lua", text);
        }

        [Fact]
        public void Every_value_form_reaches_its_property_and_the_index_keys_the_rows()
        {
            // Row one gives each form once: a quoted string keeping its comma, a bare word read as
            // a string, and nested braces for lists, vectors and dictionaries. Row two uses nil or
            // {} for most columns. The noSuchColumn column has no property, so its values 99 and 0
            // must be skipped without error.
            Table("forms", @"-- every form
return {
fields={""id"",""count"",""rate"",""on"",""name"",""bare"",""ids"",""rates"",""names"",""cell"",""cell3"",""pos"",""pos3"",""cells"",""path"",""stats"",""labels"",""keep"",""noSuchColumn"",},
{1,3000000,-1.25,true,""a,b"",plain,{1,-2,3},{0.5,2},{""x"",y},{3,4},{1,2,3},{1.5,-2},{1,2,3.5},{{1,2},{3,4}},{{0,0,1},{1,1,0}},{hp=10,mp=-2},{k=v},nil,99,},
{2,nil,0,false,nil,nil,nil,{},nil,nil,nil,nil,nil,{},nil,{},nil,3,0,},
index={[10]=1,[20]=2,},
}
");
            var rows = (Dictionary<int, FormRow>)LuaConfigParser.Parse(typeof(Dictionary<int, FormRow>), "forms", "id", null);

            // Compared in order: index [10]=1 keys row 1 by 10 and [20]=2 keys row 2 by 20.
            Assert.Equal(new[] { 10, 20 }, rows.Keys);
            FormRow a = rows[10];
            Assert.Equal((1, 3000000u, true), (a.id, a.count, a.on));
            // The comparison uses a precision of 4 decimal places, as float values are compared.
            Assert.Equal(-1.25f, a.rate, 4);
            Assert.Equal(("a,b", "plain"), (a.name, a.bare));
            Assert.Equal(new[] { 1, -2, 3 }, a.ids);
            Assert.Equal(new[] { 0.5f, 2f }, a.rates);
            Assert.Equal(new[] { "x", "y" }, a.names);
            Assert.Equal((3, 4), (a.cell.x, a.cell.y));
            Assert.Equal((1, 2, 3), (a.cell3.x, a.cell3.y, a.cell3.z));
            Assert.Equal((1.5f, -2f), (a.pos.x, a.pos.y));
            Assert.Equal(3.5f, a.pos3.z, 4);
            Assert.Equal(new[] { (1, 2), (3, 4) }, a.cells.ConvertAll(c => (c.x, c.y)));
            Assert.Equal(new[] { (0f, 0f, 1f), (1f, 1f, 0f) }, a.path.ConvertAll(c => (c.x, c.y, c.z)));
            Assert.Equal(new Dictionary<string, int> { { "hp", 10 }, { "mp", -2 } }, a.stats);
            Assert.Equal("v", a.labels["k"]);
            Assert.Equal(7, a.keep);   // nil keeps the class's default

            // nil or {} gives the empty value of the type; each row is its own object.
            FormRow b = rows[20];
            // A nil string becomes "" rather than null, a nil uint becomes 0, and keep's 3
            // overrides the default 7.
            Assert.Equal((2, 0u, false, "", 3), (b.id, b.count, b.on, b.name, b.keep));
            Assert.Empty(b.ids);
            Assert.Empty(b.rates);
            Assert.Empty(b.stats);
            Assert.Equal((0, 0), (b.cell.x, b.cell.y));
            Assert.NotSame(a, b);

            // An index written as a plain list {2,1} has Lua keys 1 and 2. So key 1 maps to row 2
            // (id 6) and key 2 maps to row 1 (id 5).
            Table("sequence", "return {\nfields={\"id\",},\n{5,},\n{6,},\nindex={2,1,},\n}\n");
            var seq = (Dictionary<int, FormRow>)LuaConfigParser.Parse(typeof(Dictionary<int, FormRow>), "sequence", "id", null);
            Assert.Equal((6, 5), (seq[1].id, seq[2].id));
        }

        [Fact]
        public void A_two_key_table_fills_each_rows_child_dictionary_by_the_second_key()
        {
            // childFields names the child columns, and child holds the child rows. Entry i of
            // childIndex lists the child row positions for parent row i, keyed by their rank.
            Table("heroRank", @"return {
fields={""heroId"",},
{1001,},
{1002,},
index={[1001]=1,[1002]=2,},
childFields={""rank"",""effect"",},
child={
{1,{{1,10},{2,20}},},
{2,{{1,15},},},
{1,{},},
},
childIndex={
{2,1,},
{3,},
},
}
");
            var config = new ConfigManager();
            // Hero 1001 is parent row 1, and its childIndex entry {2,1} holds child rows 2 and 1.
            // Rank 2 is child row 2, with one effect pair (1,15).
            Assert.Equal(new[] { (1, 15) }, config.GetHeroRank(1001, 2).effect.ConvertAll(e => (e.x, e.y)));
            Assert.Equal(2, config.GetHeroRank(1001, 1).effect.Count);
            // Hero 1002 has only child row 3, rank 1, whose {} gives an empty list. Rank 2 has no
            // row and gives null, as does the unknown hero 999.
            Assert.Empty(config.GetHeroRank(1002, 1).effect);
            Assert.Null(config.GetHeroRank(1002, 2));
            Assert.Null(config.GetHeroRank(999, 1));
        }
    }
}
