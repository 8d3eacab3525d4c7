/*
 * Computes the 32-bit FNV-1a hash over each UTF-16 char of a string. Null gives 0, and an empty
 * string gives the offset basis.
 */
using Draritix.Basics;
using Draritix.Data;

namespace DRABEDEX {
    internal sealed class ZVJ {
        internal static uint H(string text) {
            uint hash=default;
            if(text!=null){
                hash=2166136261u;
                int index=0;
                while(index<text.Length){
                    hash=(text[index]^hash)*16777619u;
                    index++;
                }
            }
            return hash;
        }
    }}
