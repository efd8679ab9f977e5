/*
 * Writes two buff rows with ConfigStreamWriter in the field order that BuffInfoVO.ReadStream reads
 * them, after a leading row count. It reads them back one by one through ConfigStreamReader and
 * checks the fields ReadStream works out. Writer and reader must agree field by field, so any
 * change to ReadStream's order needs the same change in WriteRow.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.Config
{
    // A small binary table of our own, read row by row through BuffInfoVO.ReadStream.
    public class BuffInfoVOTests
    {
        private static void WriteRow(ConfigStreamWriter writer, int id, int level, int[] props, float[] values, string immu, int status)
        {
            writer.WriteInt(id);
            writer.WriteInt(level);
            writer.WriteString("name" + id);
            writer.WriteString("tip");
            // The fixed values between the strings and the arrays fill fields that no assert
            // checks; of them only 3000 is read back, as Duration.
            writer.WriteInt(11);
            writer.WriteInt(1);
            writer.WriteString("f");
            writer.WriteInt(0);
            writer.WriteIntArray(props);
            writer.WriteFloatArray(values);
            writer.WriteInt(3000);
            writer.WriteString(immu);
            writer.WriteInt(status);
        }

        [Fact]
        public void RowsCarryTheirPackedKeyPropertiesAndStatus()
        {
            ConfigStreamWriter writer = new ConfigStreamWriter();
            writer.WriteInt(2);
            WriteRow(writer, 25, 3, new int[] { 5, 9 }, new float[] { 1.5f, 2f }, "0", 2);
            WriteRow(writer, 26, 1, new int[] { 5 }, new float[] { 1f, 2f }, "7", 1);

            ConfigStreamReader reader = new ConfigStreamReader(writer.ToByteArray());
            List<BuffInfoVO> rows = new List<BuffInfoVO>();
            int count = reader.ReadInt();
            for (int i = 0; i < count; i++)
            {
                BuffInfoVO vo = new BuffInfoVO();
                vo.ReadStream(reader);
                rows.Add(vo);
            }

            // ID packs the id and the level together as id*1000+level: 25 and 3 give 25003, and 26
            // and 1 give 26001.
            Assert.Equal(25003, rows[0].ID);
            Assert.Equal("name25", rows[0].BuffName);
            Assert.Equal(3000, rows[0].Duration);
            // Properties pair with values by position, 5 with 1.5 and 9 with 2. The second row has
            // one property and two values, and it keeps no entries.
            Assert.Equal(2f, rows[0].ExtProPertyDict[9]);
            // An immunity text of "0" comes back as null, while "7" is kept as written.
            Assert.Null(rows[0].ImmuStatus);
            // Status 2 sets DingShen and not XuanYun; status 1 sets XuanYun.
            Assert.True(rows[0].DingShen);
            Assert.False(rows[0].XuanYun);

            Assert.Equal(26001, rows[1].ID);
            Assert.Empty(rows[1].ExtProPertyDict);
            Assert.Equal("7", rows[1].ImmuStatus);
            Assert.True(rows[1].XuanYun);
        }
    }
}
