/*
 * Decrypts a Base64 string into UTF-8 text by XOR with a keystream made by the Salsa20 core in
 * ComputeBlock. N writes a trace line and then calls DecryptBytes, which asks TakeKeyStream for
 * exactly as many keystream bytes as there are cipher bytes. TakeKeyStream tops up a leftover
 * buffer in 64-byte chunks from GenerateKeyStream, which computes a new block whenever the read
 * position reaches 64. All of these read and change the one state field, so the keystream carries
 * on from call to call and the order of calls decides which keystream bytes each string is XORed
 * with.
 */
using System;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace DRABEDEX {
    internal class QVJ {
        private byte[] keyBytes;
        private uint[] keyWords;
        private readonly bool traceEnabled;
        private CipherState state;

        /// <summary>
        /// The trace call comes before decryption, so it is reached even when decryption later
        /// throws. The decrypted bytes are then decoded as UTF-8.
        /// </summary>
        public string N(GlobalState globalState, ExecutionOptions executionOptions, string encoded) {
            GlobalState traceState=globalState;
            ExecutionOptions traceOptions=executionOptions;
            bool enabled=traceEnabled;
            string message=YVJ.I(MVJ.J(683728),encoded);
            DateTime? dateDefault=default;
            IAJ.I(ref dateDefault);
            DateTime? dateArgument=dateDefault;
            int? intDefault=default;
            JAJ.I(ref intDefault);
            int? intArgument=intDefault;
            long? longArgument=default;
            XAJ.I(ref longArgument);
            DraritixTrace.WriteLineIf(traceState,traceOptions,enabled,message,(string)null,dateArgument,(string)null,intArgument,longArgument,(string)null,(string)null,(string)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,NAJ.I);
            return Encoding.UTF8.GetString(DecryptBytes(globalState,executionOptions,encoded));
        }

        /// <summary>
        /// Assembles four bytes little-endian: bytes 01 02 03 04 at offset give 0x04030201.
        /// offset+3 must be inside buffer, or an IndexOutOfRangeException is thrown.
        /// </summary>
        private uint ReadUInt32(byte[] buffer, int offset) => (uint)(buffer[offset]|buffer[offset+1]<<8|buffer[offset+2]<<16|buffer[offset+3]<<24);

        /// <summary>
        /// Setting Position to 64 makes the next GenerateKeyStream call compute a fresh block
        /// instead of reading the old one, and both counter halves go back to zero. Input and
        /// Buffer are left as they are, so leftover keystream bytes in Buffer are still handed out
        /// first.
        /// </summary>
        private void Reset(GlobalState globalState, ExecutionOptions executionOptions) {
            GlobalState traceState=globalState;
            ExecutionOptions traceOptions=executionOptions;
            bool enabled=traceEnabled;
            string message=MVJ.J(683753);
            DateTime? dateDefault=default;
            IAJ.I(ref dateDefault);
            DateTime? dateArgument=dateDefault;
            int? intDefault=default;
            JAJ.I(ref intDefault);
            int? intArgument=intDefault;
            long? longArgument=default;
            XAJ.I(ref longArgument);
            DraritixTrace.WriteLineIf(traceState,traceOptions,enabled,message,(string)null,dateArgument,(string)null,intArgument,longArgument,(string)null,(string)null,(string)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,NAJ.I);
            state.Position=64;
            state.Counter=new long[2] {
                0L,
                0L
            };
        }

        /// <summary>
        /// Each output byte is keyStream[i] XOR cipherBytes[i]. For example, cipher 0x5A with key
        /// 0x0F gives 0x55. Empty input asks for zero keystream bytes and returns an empty array,
        /// leaving the buffer unchanged.
        /// </summary>
        private byte[] DecryptBytes(GlobalState globalState, ExecutionOptions executionOptions, string encoded) {
            byte[] cipherBytes=Encryption.FromBase64String(globalState,executionOptions,encoded);
            // The keystream has exactly cipherBytes.Length bytes, so keyStream[index] stays in
            // range for every index of the loop.
            byte[] keyStream=TakeKeyStream((int)cipherBytes.LongLength);
            byte[] plainBytes=new byte[0];
            int index=0;
            byte plainByte;
            byte[] single;
            for(;index<cipherBytes.Length;index++){
                plainByte=(byte)(keyStream[index]^cipherBytes[index]);
                byte[] singleByte=new byte[1] {
                    plainByte
                };
                single=singleByte;
                // Append allocates a new array on each pass, so plainBytes grows by one byte per
                // cipher byte.
                plainBytes=Append(plainBytes,single);
            }
            DateTime? dateArgument=default;
            int? intArgument=default;
            long? longArgument=default;
            // Only when traceEnabled is set: after a trace line, each decrypted byte is written as
            // a separate boxed value, followed by a newline.
            if(traceEnabled){
                GlobalState traceState=globalState;
                ExecutionOptions traceOptions=executionOptions;
                bool enabled=traceEnabled;
                string message=MVJ.J(683786);
                IAJ.I(ref dateArgument);
                DateTime? traceDate=dateArgument;
                JAJ.I(ref intArgument);
                int? traceInt=intArgument;
                XAJ.I(ref longArgument);
                DraritixTrace.WriteLineIf(traceState,traceOptions,enabled,message,(string)null,traceDate,(string)null,traceInt,longArgument,(string)null,(string)null,(string)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,(object)null,NAJ.I);
                byte[] traced=plainBytes;
                for(int position=0; position<traced.Length; position++){
                    byte tracedByte=traced[position];
                    DraritixTrace.Write(globalState,executionOptions,(object)tracedByte);
                }
                DraritixTrace.Write(globalState,executionOptions,Environment.NewLine,KVJ.I);
            }
            return plainBytes;
        }

        /// <summary>
        /// Adds 64-byte chunks until the buffer holds at least count bytes. For example, count 100
        /// with an empty buffer appends twice to reach 128, hands out 100 and keeps 28 for the next
        /// call.
        /// </summary>
        private byte[] TakeKeyStream(int count) {
            while(count>state.Buffer.Length){
                state.Buffer=Append(state.Buffer,GenerateKeyStream(64));
            }
            // The first count bytes are returned and Skip removes the same number, so unused bytes
            // carry over and are never handed out twice.
            byte[] taken=Draritix.Data.ExtensionMethods.Take(state.Buffer,count).ToArray();
            state.Buffer=Enumerable.Skip(state.Buffer,count).ToArray();
            return taken;
        }

        /// <summary>
        /// Copies bytes from state.Block starting at Position. At 64 a new block is computed, the
        /// counter is stepped and reading restarts at 0. With Position 60 and count 64, four bytes
        /// come from the old block and 60 from the new one, leaving Position at 60.
        /// </summary>
        private byte[] GenerateKeyStream(int count) {
            byte[] result=new byte[count];
            for(int index=0; index<count; index++){
                if(state.Position==64){
                    ComputeBlock();
                    IncrementCounter();
                    state.Position=0;
                }
                result[index]=state.Block[state.Position];
                state.Position++;
            }
            return result;
        }

        /// <summary>
        /// Called only with 7, 9, 13 and 18. C# masks a uint shift count to five bits, so
        /// value&gt;&gt;32-bits is a valid right shift for these.
        /// </summary>
        private uint RotateLeft(uint value, int bits) => value<<bits|value>>32-bits;

        /// <summary>
        /// uint addition wraps past 4294967295 unless the code is compiled as checked.
        /// </summary>
        private uint Add(uint left, uint right) => left+right;

        /// <summary>
        /// Treats Counter as two 32-bit halves held in longs. Adding 1 to 4294967295 gives
        /// 4294967296, and the mask makes that 0, which carries one into Counter[1].
        /// </summary>
        private void IncrementCounter() {
            state.Counter[0]=state.Counter[0]+1L&4294967295L;
            if(state.Counter[0]==0L){
                state.Counter[1]=state.Counter[1]+1L&4294967295L;
            }
        }

        /// <summary>
        /// Produces one 64-byte keystream block from the 16 input words, then advances the block
        /// counter in Input[8] and Input[9] so the next call yields a different block.
        /// </summary>
        private void ComputeBlock() {
            state.Block=new byte[64];
            uint[] words=new uint[16];
            // Input must have no more than 16 elements or Array.Copy throws. With fewer elements,
            // the remaining words start at zero.
            Array.Copy(state.Input,words,state.Input.Length);
            // Each pass runs a column round (the first sixteen lines) and then a row round, with
            // rotations of 7, 9, 13 and 18, giving twenty rounds in all.
            for(int round=0; round<10; round++){
                words[4]^=RotateLeft(words[0]+words[12],7);
                words[8]^=RotateLeft(words[4]+words[0],9);
                words[12]^=RotateLeft(words[8]+words[4],13);
                words[0]^=RotateLeft(words[12]+words[8],18);
                words[9]^=RotateLeft(words[5]+words[1],7);
                words[13]^=RotateLeft(words[9]+words[5],9);
                words[1]^=RotateLeft(words[13]+words[9],13);
                words[5]^=RotateLeft(words[1]+words[13],18);
                words[14]^=RotateLeft(words[10]+words[6],7);
                words[2]^=RotateLeft(words[14]+words[10],9);
                words[6]^=RotateLeft(words[2]+words[14],13);
                words[10]^=RotateLeft(words[6]+words[2],18);
                words[3]^=RotateLeft(words[15]+words[11],7);
                words[7]^=RotateLeft(words[3]+words[15],9);
                words[11]^=RotateLeft(words[7]+words[3],13);
                words[15]^=RotateLeft(words[11]+words[7],18);
                words[1]^=RotateLeft(words[0]+words[3],7);
                words[2]^=RotateLeft(words[1]+words[0],9);
                words[3]^=RotateLeft(words[2]+words[1],13);
                words[0]^=RotateLeft(words[3]+words[2],18);
                words[6]^=RotateLeft(words[5]+words[4],7);
                words[7]^=RotateLeft(words[6]+words[5],9);
                words[4]^=RotateLeft(words[7]+words[6],13);
                words[5]^=RotateLeft(words[4]+words[7],18);
                words[11]^=RotateLeft(words[10]+words[9],7);
                words[8]^=RotateLeft(words[11]+words[10],9);
                words[9]^=RotateLeft(words[8]+words[11],13);
                words[10]^=RotateLeft(words[9]+words[8],18);
                words[12]^=RotateLeft(words[15]+words[14],7);
                words[13]^=RotateLeft(words[12]+words[15],9);
                words[14]^=RotateLeft(words[13]+words[12],13);
                words[15]^=RotateLeft(words[14]+words[13],18);
            }
            // Adding the original input back to the mixed words makes the block a one-way function
            // of Input.
            for(int index=0; index<16; index++){
                words[index]+=state.Input[index];
            }
            // Word w goes little-endian into bytes 4w to 4w+3, so word 1 fills bytes 4 to 7.
            for(int word=0; word<16; word++){
                state.Block[word<<2]=(byte)words[word];
                state.Block[(word<<2)+1]=(byte)(words[word]>>8);
                state.Block[(word<<2)+2]=(byte)(words[word]>>16);
                state.Block[(word<<2)+3]=(byte)(words[word]>>24);
            }
            state.Position=0;
            // Input[8] is the low half of a 64-bit block counter. When it wraps to 0, one is
            // carried into Input[9].
            state.Input[8]++;
            if(state.Input[8]==0){
                state.Input[9]++;
            }
        }

        /// <summary>
        /// Neither array may be null. Because the arrays hold bytes, BlockCopy's byte counts equal
        /// element counts.
        /// </summary>
        private byte[] Append(byte[] first, byte[] second) {
            byte[] combined=new byte[first.LongLength+second.LongLength];
            Buffer.BlockCopy(first,0,combined,0,first.Length);
            Buffer.BlockCopy(second,0,combined,first.Length,second.Length);
            return combined;
        }

        /// <summary>
        /// Input holds the 16 cipher words, Position is the next read index into Block (64 means
        /// used up), Counter holds two 32-bit halves, and Buffer holds keystream bytes that were
        /// generated but not yet handed out.
        /// </summary>
        private struct CipherState {
            public uint[] Input;
            public int Position;
            public byte[] Block;
            public long[] Counter;
            public byte[] Buffer;
        }}}
