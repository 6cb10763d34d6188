/*
 * Tests DataSet over a raw buffer cut into 2-byte blocks: the indexer and ReadBytes work on the
 * flat bytes, ReadBlocks decodes whole blocks, and the master parameter keeps its bounds.
 */
using System;
using DataSetTypes;
using Xunit;

public class DataSetTests
{
    static DataSet TwoByteBlocks()
    {
        byte[] bytes = new byte[8];
        for (int i = 0; i < 4; i++)
            BitConverter.GetBytes((ushort)(1000 * (i + 1))).CopyTo(bytes, 2 * i);
        // The last argument is the block size: 8 bytes in 2-byte blocks gives BlocksLength 4.
        return new DataSet(bytes, new Parameter<float>(4000, 1000), new Parameter<float>(3, 0), 2);
    }

    [Fact]
    public void BlocksIndexerAndReadBytes()
    {
        DataSet set = TwoByteBlocks();
        Assert.Equal(8, set.BufferLength);
        Assert.Equal(4, set.BlocksLength);
        Assert.Equal((byte)(2000 & 0xFF), set[2]);
        set[2] = 7;
        Assert.Equal(7, set[2]);
        // Bytes 2 to 4: the overwritten low byte of 2000, its high byte, then the low byte of
        // 3000.
        Assert.Equal(new byte[] { 7, 2000 >> 8, 3000 & 0xFF }, set.ReadBytes(2, 3));
        Assert.Equal(4000f, set.MasterParameter.Upper);
        Assert.Throws<IndexOutOfRangeException>(() => set[8]);
    }

    [Fact]
    public void ReadBlocksReadsFromTheGivenBlock()
    {
        object[] blocks = TwoByteBlocks().ReadBlocks(1, 3);
        // Starts at block index 1 and reads three blocks, each decoded as a ushort.
        Assert.Equal(new object[] { (ushort)2000, (ushort)3000, (ushort)4000 }, blocks);
    }
}
