/*
 * Reads and writes a dBASE III header: a fixed 32-byte block of values followed by a list of field
 * descriptors. Read fills the private fields in file order, then collects DBFField entries until
 * DBFField.Read returns null. Write emits the same values in the same order, so a header that is
 * read and written back keeps its layout, except that the date bytes are restamped and the two
 * length values are recomputed. If reading fails, the number of completed reads of each width is
 * attached to the exception before it is rethrown.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.IO;

namespace DotNetDBFExtended
{
    /// <summary>
    /// Represents a dBASE III file header
    /// </summary>
    public partial class DBFHeader
    {
        #region fields
        /// <summary>
        /// Write puts this byte after the last field descriptor to close the descriptor list.
        /// </summary>
        public const byte HeaderRecordTerminator = 0x0D;//header field terminator (13)

        //dBase III file header structure. 
        private byte signature; //0   
        private byte year; //1   
        private byte month; //2    
        private byte day; //3   
        private int numberOfRecords;//4 
        private short headerLength;//8
        private short recordLength;//10
        private short reserved1;//12   
        private byte incompleteTransaction; //14   
        private byte encryptionFlag; //15   
        private int freeRecordThread;//16
        private int reserved2;//20
        private int reserved3;//24
        private byte mdxFlag;//28
        private byte languageDriver;//29
        private short reserved4;//30
        private DBFField[] fieldArray;

        #endregion

        /// <summary>
        /// Expects the reader to be at the start of the file. It consumes 4 single bytes, 4 Int16
        /// and 4 Int32 values, which is 4 + 8 + 16 = 32 bytes, and then the descriptors.
        /// </summary>
        internal void Read(
            GlobalState owner,
            ExecutionOptions executionOptions,
            BinaryReader br)
        {
            // These count how many reads of each width have finished. After a failure they show
            // how far parsing got. For example, byte 4, Int16 1, Int32 1 means the failure came
            // while reading the record length.
            var cntByte = 0;
            var cntInt32 = 0 ;
            var cntInt16 = 0;

            try
            {
                this.signature = (byte)br.ReadByte();
                cntByte++;

                this.year = (byte)br.ReadByte();
                cntByte++;

                this.month = (byte)br.ReadByte();
                cntByte++;

                this.day = (byte)br.ReadByte();
                cntByte++;

                this.numberOfRecords = br.ReadInt32();
                cntInt32++;

                this.headerLength = br.ReadInt16();
                cntInt16++;

                this.recordLength = br.ReadInt16();
                cntInt16++;

                this.reserved1 = br.ReadInt16();
                cntInt16++;

                this.incompleteTransaction = (byte)br.ReadByte();
                cntByte++;

                this.encryptionFlag = (byte)br.ReadByte();
                cntByte++;

                this.freeRecordThread = br.ReadInt32();
                cntInt32++;

                this.reserved2 = br.ReadInt32();
                cntInt32++;

                this.reserved3 = br.ReadInt32();
                cntInt32++;

                this.mdxFlag = (byte)br.ReadByte();
                cntByte++;

                this.languageDriver = (byte)br.ReadByte();
                cntByte++;

                this.reserved4 = br.ReadInt16();
                cntInt16++;

                // The descriptor count is not stored in the header. Reading stops at the first
                // null that DBFField.Read returns, and an immediate null gives an empty array.
                List<DBFField> fieldList = new List<DBFField>();
                DBFField rv = DBFField.Read(br);
                while (rv != null)
                {
                    fieldList.Add(rv);
                    rv = DBFField.Read(br);
                }
                this.fieldArray = fieldList.ToArray();
            }
            catch (Exception ex)
            {
                // The counters are added to the exception's Data so that the original exception
                // type is kept. Plain throw then keeps its stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dbf-header-cnt-read-byte", cntByte);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dbf-header-cnt-read-int16", cntInt16);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dbf-header-cnt-read-int32", cntInt32);

                throw;
            }
        }

        /// <summary>
        /// Saves the header to the given file
        /// </summary>
        /// <param name="bw">binaryWriter already writing to a file</param>
        internal void Write(BinaryWriter bw)
        {
            //Write the header back to the file

            bw.Write(signature);

            // Writing replaces the stored date with today's local date, which changes this object
            // as well as the file. The year is stored as an offset from 1900 so that it fits in
            // one byte.
            DateTime dtToday = DateTime.Now;
            this.year = (byte)(dtToday.Year - 1900);
            this.month = (byte)(dtToday.Month);
            this.day = (byte)(dtToday.Day);
            bw.Write(year);
            bw.Write(month);
            bw.Write(day);

            bw.Write(numberOfRecords);

            // The HeaderLength and RecordLength properties are copied into their fields first, so
            // the bytes written and the object's fields agree.
            headerLength = HeaderLength; //update the backup field
            bw.Write(headerLength);

            recordLength = RecordLength;
            bw.Write(recordLength);
            bw.Write(reserved1);

            bw.Write(incompleteTransaction);
            bw.Write(encryptionFlag);

            bw.Write(freeRecordThread);
            bw.Write(reserved2);
            bw.Write(reserved3);

            bw.Write(mdxFlag);
            bw.Write(languageDriver);

            bw.Write(reserved4);

            // Descriptors are written in array order, which is the order Read collected them in.
            for (int i = 0; i < fieldArray.Length; i++)
                fieldArray[i].Write(bw);
            
            bw.Write(HeaderRecordTerminator);//field list terminator 

        }
    }//DBFHeader
}
