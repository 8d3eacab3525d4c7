/*
 * Declares 211 sealed internal classes, SingletonHolder001 through SingletonHolder211, each with a
 * static readonly field named Instance typed as the class itself; eight of them add a second such
 * field named SecondInstance. No class has a field initializer, constructor or method, so by the
 * language every one of these fields holds null, and reading one yields no object. The classes
 * share no state and do not refer to each other, so they need no order of use. The fields differ
 * only in being internal or protected internal, and these reach the same code because every class
 * is sealed.
 */
using System.Collections.Immutable;

namespace ZALSAZO
{
    /// <summary>
    /// Being internal, the class and everything in it is visible only inside its own assembly. No
    /// constructor is declared, so the language supplies a parameterless one, and code in the
    /// assembly can still write new SingletonHolder001(). Each such call makes a separate object,
    /// and two of them compare unequal because Equals is not overridden and falls back to reference
    /// identity.
    /// </summary>
    internal sealed class SingletonHolder001
    {

        /// <summary>
        /// Declared protected internal, but the class is sealed and no type can derive from it, so
        /// the protected part grants nothing. The field is reachable exactly where an internal
        /// field would be. A static readonly field can be assigned only by an initializer or static
        /// constructor of its own class, and this class has neither. Instance therefore keeps the
        /// default null, so SingletonHolder001.Instance == null evaluates to true.
        /// </summary>
        protected internal static readonly SingletonHolder001 Instance;
    }

    /// <summary>
    /// Same shape as SingletonHolder001, except that its field is declared plain internal; for
    /// readers in the assembly the two declarations behave the same.
    /// </summary>
    internal sealed class SingletonHolder002
    {

        /// <summary>
        /// Because the field is readonly, an assignment such as SingletonHolder002.Instance = new
        /// SingletonHolder002() is rejected at build time anywhere outside this class's own
        /// initializer or static constructor. Reading the field gives null, so dereferencing it
        /// directly, as in SingletonHolder002.Instance.GetHashCode(), throws
        /// NullReferenceException. Callers need a null check or a pattern such as Instance is null.
        /// </summary>
        internal static readonly SingletonHolder002 Instance;
    }

    internal sealed class SingletonHolder003
    {

        internal static readonly SingletonHolder003 Instance;
    }

    internal sealed class SingletonHolder004
    {

        protected internal static readonly SingletonHolder004 Instance;
    }

    internal sealed class SingletonHolder005
    {

        internal static readonly SingletonHolder005 Instance;
    }

    internal sealed class SingletonHolder006
    {

        internal static readonly SingletonHolder006 Instance;
    }

    internal sealed class SingletonHolder007
    {

        protected internal static readonly SingletonHolder007 Instance;
    }

    internal sealed class SingletonHolder008
    {

        internal static readonly SingletonHolder008 Instance;
    }

    internal sealed class SingletonHolder009
    {

        internal static readonly SingletonHolder009 Instance;
    }

    /// <summary>
    /// Apart from the static field, the class adds nothing to object. An instance's ToString
    /// therefore returns the full type name ZALSAZO.SingletonHolder010, and GetHashCode is identity
    /// based.
    /// </summary>
    internal sealed class SingletonHolder010
    {

        /// <summary>
        /// The field is static, so it is stored once for the class rather than once per object. An
        /// object of this type carries no instance data, and having a field of its own type does
        /// not make each object contain another one.
        /// </summary>
        protected internal static readonly SingletonHolder010 Instance;
    }

    internal sealed class SingletonHolder011
    {

        protected internal static readonly SingletonHolder011 Instance;
    }

    internal sealed class SingletonHolder012
    {

        protected internal static readonly SingletonHolder012 Instance;
    }

    internal sealed class SingletonHolder013
    {

        internal static readonly SingletonHolder013 Instance;
    }

    internal sealed class SingletonHolder014
    {

        internal static readonly SingletonHolder014 Instance;
    }

    /// <summary>
    /// Each class has its own Instance field of its own type, and none of the classes inherits from
    /// another. SingletonHolder015.Instance therefore cannot be assigned to a variable of type
    /// SingletonHolder016 or any other holder; the fields are independent even though they share a
    /// name.
    /// </summary>
    internal sealed class SingletonHolder015
    {

        protected internal static readonly SingletonHolder015 Instance;
    }

    internal sealed class SingletonHolder016
    {

        internal static readonly SingletonHolder016 Instance;
    }

    internal sealed class SingletonHolder017
    {

        protected internal static readonly SingletonHolder017 Instance;
    }

    internal sealed class SingletonHolder018
    {

        internal static readonly SingletonHolder018 Instance;
    }

    /// <summary>
    /// One of eight classes here that carry a second self-typed field next to Instance.
    /// </summary>
    internal sealed class SingletonHolder019
    {

        /// <summary>
        /// Instance and SecondInstance are two separate storage slots. Both hold null, so
        /// object.ReferenceEquals(Instance, SecondInstance) is true only because neither refers to
        /// an object. Giving one of them a value in a static constructor would leave the other as
        /// it is.
        /// </summary>
        internal static readonly SingletonHolder019 Instance;

        /// <summary>
        /// Its modifier differs from that of Instance, yet with the class sealed both fields are
        /// readable by the same code in the assembly.
        /// </summary>
        protected internal static readonly SingletonHolder019 SecondInstance;
    }

    internal sealed class SingletonHolder020
    {

        protected internal static readonly SingletonHolder020 Instance;
    }

    internal sealed class SingletonHolder021
    {

        internal static readonly SingletonHolder021 Instance;
    }

    internal sealed class SingletonHolder022
    {

        internal static readonly SingletonHolder022 Instance;
    }

    internal sealed class SingletonHolder023
    {

        protected internal static readonly SingletonHolder023 Instance;
    }

    internal sealed class SingletonHolder024
    {

        internal static readonly SingletonHolder024 Instance;
    }

    internal sealed class SingletonHolder025
    {

        internal static readonly SingletonHolder025 Instance;
    }

    internal sealed class SingletonHolder026
    {

        protected internal static readonly SingletonHolder026 Instance;
    }

    internal sealed class SingletonHolder027
    {

        protected internal static readonly SingletonHolder027 Instance;
    }

    internal sealed class SingletonHolder028
    {

        internal static readonly SingletonHolder028 Instance;
    }

    internal sealed class SingletonHolder029
    {

        protected internal static readonly SingletonHolder029 Instance;
    }

    /// <summary>
    /// Another class with two self-typed fields, here with the modifiers in the reverse order from
    /// SingletonHolder019.
    /// </summary>
    internal sealed class SingletonHolder030
    {

        protected internal static readonly SingletonHolder030 Instance;

        /// <summary>
        /// Declared internal while Instance above is protected internal; the difference changes
        /// nothing for any caller. This field also holds null, since nothing in the class assigns
        /// it.
        /// </summary>
        internal static readonly SingletonHolder030 SecondInstance;
    }

    internal sealed class SingletonHolder031
    {

        protected internal static readonly SingletonHolder031 Instance;
    }

    internal sealed class SingletonHolder032
    {

        internal static readonly SingletonHolder032 Instance;
    }

    internal sealed class SingletonHolder033
    {

        protected internal static readonly SingletonHolder033 Instance;
    }

    internal sealed class SingletonHolder034
    {

        protected internal static readonly SingletonHolder034 Instance;
    }

    internal sealed class SingletonHolder035
    {

        internal static readonly SingletonHolder035 Instance;
    }

    internal sealed class SingletonHolder036
    {

        internal static readonly SingletonHolder036 Instance;
    }

    internal sealed class SingletonHolder037
    {

        protected internal static readonly SingletonHolder037 Instance;
    }

    internal sealed class SingletonHolder038
    {

        internal static readonly SingletonHolder038 Instance;
    }

    /// <summary>
    /// Third class with a SecondInstance field, using the same modifier order as
    /// SingletonHolder019: internal first, protected internal second.
    /// </summary>
    internal sealed class SingletonHolder039
    {

        internal static readonly SingletonHolder039 Instance;

        /// <summary>
        /// Like Instance, it can only be set during type setup, and it holds null, so code
        /// comparing the two fields finds them equal.
        /// </summary>
        protected internal static readonly SingletonHolder039 SecondInstance;
    }

    internal sealed class SingletonHolder040
    {

        internal static readonly SingletonHolder040 Instance;
    }

    internal sealed class SingletonHolder041
    {

        internal static readonly SingletonHolder041 Instance;
    }

    internal sealed class SingletonHolder042
    {

        internal static readonly SingletonHolder042 Instance;
    }

    internal sealed class SingletonHolder043
    {

        internal static readonly SingletonHolder043 Instance;
    }

    internal sealed class SingletonHolder044
    {

        internal static readonly SingletonHolder044 Instance;
    }

    internal sealed class SingletonHolder045
    {

        protected internal static readonly SingletonHolder045 Instance;
    }

    internal sealed class SingletonHolder046
    {

        internal static readonly SingletonHolder046 Instance;
    }

    internal sealed class SingletonHolder047
    {

        protected internal static readonly SingletonHolder047 Instance;
    }

    internal sealed class SingletonHolder048
    {

        internal static readonly SingletonHolder048 Instance;
    }

    internal sealed class SingletonHolder049
    {

        internal static readonly SingletonHolder049 Instance;
    }

    internal sealed class SingletonHolder050
    {

        protected internal static readonly SingletonHolder050 Instance;
    }

    internal sealed class SingletonHolder051
    {

        internal static readonly SingletonHolder051 Instance;
    }

    internal sealed class SingletonHolder052
    {

        internal static readonly SingletonHolder052 Instance;
    }

    internal sealed class SingletonHolder053
    {

        protected internal static readonly SingletonHolder053 Instance;
    }

    internal sealed class SingletonHolder054
    {

        internal static readonly SingletonHolder054 Instance;
    }

    internal sealed class SingletonHolder055
    {

        protected internal static readonly SingletonHolder055 Instance;
    }

    internal sealed class SingletonHolder056
    {

        internal static readonly SingletonHolder056 Instance;
    }

    internal sealed class SingletonHolder057
    {

        protected internal static readonly SingletonHolder057 Instance;
    }

    internal sealed class SingletonHolder058
    {

        protected internal static readonly SingletonHolder058 Instance;
    }

    internal sealed class SingletonHolder059
    {

        internal static readonly SingletonHolder059 Instance;
    }

    /// <summary>
    /// Sealed, so a declaration such as class Derived : SingletonHolder060 fails to build. This is
    /// also why the protected part of the field's modifier can never apply.
    /// </summary>
    internal sealed class SingletonHolder060
    {

        protected internal static readonly SingletonHolder060 Instance;
    }

    internal sealed class SingletonHolder061
    {

        internal static readonly SingletonHolder061 Instance;
    }

    internal sealed class SingletonHolder062
    {

        internal static readonly SingletonHolder062 Instance;
    }

    internal sealed class SingletonHolder063
    {

        protected internal static readonly SingletonHolder063 Instance;
    }

    internal sealed class SingletonHolder064
    {

        internal static readonly SingletonHolder064 Instance;
    }

    internal sealed class SingletonHolder065
    {

        internal static readonly SingletonHolder065 Instance;
    }

    internal sealed class SingletonHolder066
    {

        internal static readonly SingletonHolder066 Instance;
    }

    internal sealed class SingletonHolder067
    {

        internal static readonly SingletonHolder067 Instance;
    }

    internal sealed class SingletonHolder068
    {

        internal static readonly SingletonHolder068 Instance;
    }

    internal sealed class SingletonHolder069
    {

        internal static readonly SingletonHolder069 Instance;
    }

    internal sealed class SingletonHolder070
    {

        internal static readonly SingletonHolder070 Instance;
    }

    /// <summary>
    /// Fourth two-field class; Instance is protected internal and SecondInstance internal, as in
    /// SingletonHolder030.
    /// </summary>
    internal sealed class SingletonHolder071
    {

        protected internal static readonly SingletonHolder071 Instance;

        /// <summary>
        /// Reading SecondInstance runs no user code, since the class declares no static constructor
        /// or field initializer for type setup to execute.
        /// </summary>
        internal static readonly SingletonHolder071 SecondInstance;
    }

    internal sealed class SingletonHolder072
    {

        internal static readonly SingletonHolder072 Instance;
    }

    internal sealed class SingletonHolder073
    {

        protected internal static readonly SingletonHolder073 Instance;
    }

    internal sealed class SingletonHolder074
    {

        protected internal static readonly SingletonHolder074 Instance;
    }

    internal sealed class SingletonHolder075
    {

        internal static readonly SingletonHolder075 Instance;
    }

    internal sealed class SingletonHolder076
    {

        internal static readonly SingletonHolder076 Instance;
    }

    internal sealed class SingletonHolder077
    {

        internal static readonly SingletonHolder077 Instance;
    }

    internal sealed class SingletonHolder078
    {

        protected internal static readonly SingletonHolder078 Instance;
    }

    internal sealed class SingletonHolder079
    {

        internal static readonly SingletonHolder079 Instance;
    }

    internal sealed class SingletonHolder080
    {

        internal static readonly SingletonHolder080 Instance;
    }

    internal sealed class SingletonHolder081
    {

        internal static readonly SingletonHolder081 Instance;
    }

    internal sealed class SingletonHolder082
    {

        internal static readonly SingletonHolder082 Instance;
    }

    internal sealed class SingletonHolder083
    {

        internal static readonly SingletonHolder083 Instance;
    }

    /// <summary>
    /// The field type equals the declaring class, and the class is sealed, so Instance can hold
    /// only a SingletonHolder084 or null. A value of any other holder class is rejected by the type
    /// checker.
    /// </summary>
    internal sealed class SingletonHolder084
    {

        protected internal static readonly SingletonHolder084 Instance;
    }

    internal sealed class SingletonHolder085
    {

        internal static readonly SingletonHolder085 Instance;
    }

    internal sealed class SingletonHolder086
    {

        internal static readonly SingletonHolder086 Instance;
    }

    internal sealed class SingletonHolder087
    {

        protected internal static readonly SingletonHolder087 Instance;
    }

    internal sealed class SingletonHolder088
    {

        internal static readonly SingletonHolder088 Instance;
    }

    internal sealed class SingletonHolder089
    {

        internal static readonly SingletonHolder089 Instance;
    }

    internal sealed class SingletonHolder090
    {

        protected internal static readonly SingletonHolder090 Instance;
    }

    internal sealed class SingletonHolder091
    {

        protected internal static readonly SingletonHolder091 Instance;
    }

    internal sealed class SingletonHolder092
    {

        internal static readonly SingletonHolder092 Instance;
    }

    /// <summary>
    /// Fifth two-field class, with internal first and protected internal second.
    /// </summary>
    internal sealed class SingletonHolder093
    {

        internal static readonly SingletonHolder093 Instance;

        /// <summary>
        /// Holds null like Instance, so Instance ?? SecondInstance still evaluates to null.
        /// </summary>
        protected internal static readonly SingletonHolder093 SecondInstance;
    }

    internal sealed class SingletonHolder094
    {

        internal static readonly SingletonHolder094 Instance;
    }

    internal sealed class SingletonHolder095
    {

        protected internal static readonly SingletonHolder095 Instance;
    }

    internal sealed class SingletonHolder096
    {

        internal static readonly SingletonHolder096 Instance;
    }

    internal sealed class SingletonHolder097
    {

        internal static readonly SingletonHolder097 Instance;
    }

    internal sealed class SingletonHolder098
    {

        internal static readonly SingletonHolder098 Instance;
    }

    internal sealed class SingletonHolder099
    {

        protected internal static readonly SingletonHolder099 Instance;
    }

    internal sealed class SingletonHolder100
    {

        protected internal static readonly SingletonHolder100 Instance;
    }

    internal sealed class SingletonHolder101
    {

        protected internal static readonly SingletonHolder101 Instance;
    }

    internal sealed class SingletonHolder102
    {

        internal static readonly SingletonHolder102 Instance;
    }

    internal sealed class SingletonHolder103
    {

        internal static readonly SingletonHolder103 Instance;
    }

    internal sealed class SingletonHolder104
    {

        protected internal static readonly SingletonHolder104 Instance;
    }

    internal sealed class SingletonHolder105
    {

        protected internal static readonly SingletonHolder105 Instance;
    }

    internal sealed class SingletonHolder106
    {

        internal static readonly SingletonHolder106 Instance;
    }

    /// <summary>
    /// An expression such as SingletonHolder107.Instance ?? new SingletonHolder107() builds a fresh
    /// object on every evaluation, because the result is not stored back into the readonly field.
    /// </summary>
    internal sealed class SingletonHolder107
    {

        protected internal static readonly SingletonHolder107 Instance;
    }

    internal sealed class SingletonHolder108
    {

        internal static readonly SingletonHolder108 Instance;
    }

    internal sealed class SingletonHolder109
    {

        protected internal static readonly SingletonHolder109 Instance;
    }

    internal sealed class SingletonHolder110
    {

        protected internal static readonly SingletonHolder110 Instance;
    }

    internal sealed class SingletonHolder111
    {

        internal static readonly SingletonHolder111 Instance;
    }

    internal sealed class SingletonHolder112
    {

        internal static readonly SingletonHolder112 Instance;
    }

    internal sealed class SingletonHolder113
    {

        protected internal static readonly SingletonHolder113 Instance;
    }

    internal sealed class SingletonHolder114
    {

        protected internal static readonly SingletonHolder114 Instance;
    }

    internal sealed class SingletonHolder115
    {

        protected internal static readonly SingletonHolder115 Instance;
    }

    internal sealed class SingletonHolder116
    {

        internal static readonly SingletonHolder116 Instance;
    }

    internal sealed class SingletonHolder117
    {

        internal static readonly SingletonHolder117 Instance;
    }

    internal sealed class SingletonHolder118
    {

        internal static readonly SingletonHolder118 Instance;
    }

    internal sealed class SingletonHolder119
    {

        protected internal static readonly SingletonHolder119 Instance;
    }

    /// <summary>
    /// Visibility stops at the assembly boundary. The class is internal, so even its internal and
    /// protected internal members cannot be reached from another assembly unless that assembly is
    /// granted access to internals.
    /// </summary>
    internal sealed class SingletonHolder120
    {

        internal static readonly SingletonHolder120 Instance;
    }

    internal sealed class SingletonHolder121
    {

        protected internal static readonly SingletonHolder121 Instance;
    }

    internal sealed class SingletonHolder122
    {

        protected internal static readonly SingletonHolder122 Instance;
    }

    internal sealed class SingletonHolder123
    {

        protected internal static readonly SingletonHolder123 Instance;
    }

    internal sealed class SingletonHolder124
    {

        protected internal static readonly SingletonHolder124 Instance;
    }

    internal sealed class SingletonHolder125
    {

        protected internal static readonly SingletonHolder125 Instance;
    }

    internal sealed class SingletonHolder126
    {

        protected internal static readonly SingletonHolder126 Instance;
    }

    internal sealed class SingletonHolder127
    {

        protected internal static readonly SingletonHolder127 Instance;
    }

    internal sealed class SingletonHolder128
    {

        internal static readonly SingletonHolder128 Instance;
    }

    internal sealed class SingletonHolder129
    {

        internal static readonly SingletonHolder129 Instance;
    }

    internal sealed class SingletonHolder130
    {

        protected internal static readonly SingletonHolder130 Instance;
    }

    internal sealed class SingletonHolder131
    {

        protected internal static readonly SingletonHolder131 Instance;
    }

    internal sealed class SingletonHolder132
    {

        internal static readonly SingletonHolder132 Instance;
    }

    internal sealed class SingletonHolder133
    {

        protected internal static readonly SingletonHolder133 Instance;
    }

    /// <summary>
    /// Sixth two-field class; Instance is protected internal and SecondInstance internal.
    /// </summary>
    internal sealed class SingletonHolder134
    {

        protected internal static readonly SingletonHolder134 Instance;

        /// <summary>
        /// Both fields are static, so reading SingletonHolder134.SecondInstance needs no object,
        /// and every part of the assembly sees the same value.
        /// </summary>
        internal static readonly SingletonHolder134 SecondInstance;
    }

    internal sealed class SingletonHolder135
    {

        protected internal static readonly SingletonHolder135 Instance;
    }

    internal sealed class SingletonHolder136
    {

        protected internal static readonly SingletonHolder136 Instance;
    }

    internal sealed class SingletonHolder137
    {

        internal static readonly SingletonHolder137 Instance;
    }

    /// <summary>
    /// Seventh two-field class, with internal first and protected internal second.
    /// </summary>
    internal sealed class SingletonHolder138
    {

        internal static readonly SingletonHolder138 Instance;

        /// <summary>
        /// The modifiers are swapped compared with SingletonHolder134, but the reach of both fields
        /// is unchanged.
        /// </summary>
        protected internal static readonly SingletonHolder138 SecondInstance;
    }

    internal sealed class SingletonHolder139
    {

        protected internal static readonly SingletonHolder139 Instance;
    }

    internal sealed class SingletonHolder140
    {

        internal static readonly SingletonHolder140 Instance;
    }

    internal sealed class SingletonHolder141
    {

        protected internal static readonly SingletonHolder141 Instance;
    }

    internal sealed class SingletonHolder142
    {

        protected internal static readonly SingletonHolder142 Instance;
    }

    internal sealed class SingletonHolder143
    {

        internal static readonly SingletonHolder143 Instance;
    }

    internal sealed class SingletonHolder144
    {

        internal static readonly SingletonHolder144 Instance;
    }

    internal sealed class SingletonHolder145
    {

        internal static readonly SingletonHolder145 Instance;
    }

    internal sealed class SingletonHolder146
    {

        protected internal static readonly SingletonHolder146 Instance;
    }

    internal sealed class SingletonHolder147
    {

        internal static readonly SingletonHolder147 Instance;
    }

    internal sealed class SingletonHolder148
    {

        internal static readonly SingletonHolder148 Instance;
    }

    internal sealed class SingletonHolder149
    {

        internal static readonly SingletonHolder149 Instance;
    }

    /// <summary>
    /// Fields of different holder classes cannot be told apart by value.
    /// (object)SingletonHolder150.Instance == SingletonHolder151.Instance is true, since both sides
    /// are null.
    /// </summary>
    internal sealed class SingletonHolder150
    {

        internal static readonly SingletonHolder150 Instance;
    }

    internal sealed class SingletonHolder151
    {

        protected internal static readonly SingletonHolder151 Instance;
    }

    internal sealed class SingletonHolder152
    {

        internal static readonly SingletonHolder152 Instance;
    }

    internal sealed class SingletonHolder153
    {

        internal static readonly SingletonHolder153 Instance;
    }

    internal sealed class SingletonHolder154
    {

        protected internal static readonly SingletonHolder154 Instance;
    }

    internal sealed class SingletonHolder155
    {

        internal static readonly SingletonHolder155 Instance;
    }

    internal sealed class SingletonHolder156
    {

        internal static readonly SingletonHolder156 Instance;
    }

    internal sealed class SingletonHolder157
    {

        internal static readonly SingletonHolder157 Instance;
    }

    internal sealed class SingletonHolder158
    {

        internal static readonly SingletonHolder158 Instance;
    }

    internal sealed class SingletonHolder159
    {

        internal static readonly SingletonHolder159 Instance;
    }

    internal sealed class SingletonHolder160
    {

        internal static readonly SingletonHolder160 Instance;
    }

    internal sealed class SingletonHolder161
    {

        internal static readonly SingletonHolder161 Instance;
    }

    internal sealed class SingletonHolder162
    {

        protected internal static readonly SingletonHolder162 Instance;
    }

    internal sealed class SingletonHolder163
    {

        internal static readonly SingletonHolder163 Instance;
    }

    internal sealed class SingletonHolder164
    {

        internal static readonly SingletonHolder164 Instance;
    }

    internal sealed class SingletonHolder165
    {

        protected internal static readonly SingletonHolder165 Instance;
    }

    internal sealed class SingletonHolder166
    {

        internal static readonly SingletonHolder166 Instance;
    }

    internal sealed class SingletonHolder167
    {

        protected internal static readonly SingletonHolder167 Instance;
    }

    internal sealed class SingletonHolder168
    {

        internal static readonly SingletonHolder168 Instance;
    }

    internal sealed class SingletonHolder169
    {

        internal static readonly SingletonHolder169 Instance;
    }

    /// <summary>
    /// default(SingletonHolder170) and SingletonHolder170.Instance are equal, since a reference
    /// type's default value is null and the field has no other value.
    /// </summary>
    internal sealed class SingletonHolder170
    {

        protected internal static readonly SingletonHolder170 Instance;
    }

    internal sealed class SingletonHolder171
    {

        internal static readonly SingletonHolder171 Instance;
    }

    internal sealed class SingletonHolder172
    {

        internal static readonly SingletonHolder172 Instance;
    }

    internal sealed class SingletonHolder173
    {

        internal static readonly SingletonHolder173 Instance;
    }

    internal sealed class SingletonHolder174
    {

        internal static readonly SingletonHolder174 Instance;
    }

    internal sealed class SingletonHolder175
    {

        protected internal static readonly SingletonHolder175 Instance;
    }

    internal sealed class SingletonHolder176
    {

        internal static readonly SingletonHolder176 Instance;
    }

    internal sealed class SingletonHolder177
    {

        protected internal static readonly SingletonHolder177 Instance;
    }

    internal sealed class SingletonHolder178
    {

        protected internal static readonly SingletonHolder178 Instance;
    }

    /// <summary>
    /// Last of the eight two-field classes; Instance is protected internal and SecondInstance
    /// internal.
    /// </summary>
    internal sealed class SingletonHolder179
    {

        protected internal static readonly SingletonHolder179 Instance;
        /// <summary>
        /// Declared on the line directly after Instance. Field order within the class affects only
        /// the order in which static initializers would run, and neither field has one here.
        /// </summary>
        internal static readonly SingletonHolder179 SecondInstance;
    }

    internal sealed class SingletonHolder180
    {

        internal static readonly SingletonHolder180 Instance;
    }

    internal sealed class SingletonHolder181
    {

        protected internal static readonly SingletonHolder181 Instance;
    }

    internal sealed class SingletonHolder182
    {

        protected internal static readonly SingletonHolder182 Instance;
    }

    internal sealed class SingletonHolder183
    {

        internal static readonly SingletonHolder183 Instance;
    }

    internal sealed class SingletonHolder184
    {

        internal static readonly SingletonHolder184 Instance;
    }

    internal sealed class SingletonHolder185
    {

        internal static readonly SingletonHolder185 Instance;
    }

    internal sealed class SingletonHolder186
    {

        internal static readonly SingletonHolder186 Instance;
    }

    internal sealed class SingletonHolder187
    {

        internal static readonly SingletonHolder187 Instance;
    }

    internal sealed class SingletonHolder188
    {

        protected internal static readonly SingletonHolder188 Instance;
    }

    internal sealed class SingletonHolder189
    {

        protected internal static readonly SingletonHolder189 Instance;
    }

    internal sealed class SingletonHolder190
    {

        internal static readonly SingletonHolder190 Instance;
    }

    internal sealed class SingletonHolder191
    {

        protected internal static readonly SingletonHolder191 Instance;
    }

    internal sealed class SingletonHolder192
    {

        internal static readonly SingletonHolder192 Instance;
    }

    internal sealed class SingletonHolder193
    {

        internal static readonly SingletonHolder193 Instance;
    }

    internal sealed class SingletonHolder194
    {

        internal static readonly SingletonHolder194 Instance;
    }

    internal sealed class SingletonHolder195
    {

        protected internal static readonly SingletonHolder195 Instance;
    }

    internal sealed class SingletonHolder196
    {

        internal static readonly SingletonHolder196 Instance;
    }

    internal sealed class SingletonHolder197
    {

        protected internal static readonly SingletonHolder197 Instance;
    }

    internal sealed class SingletonHolder198
    {

        internal static readonly SingletonHolder198 Instance;
    }

    /// <summary>
    /// Any holder can serve as a type argument where a class type is accepted, for example in
    /// List&lt;SingletonHolder199&gt;. Adding SingletonHolder199.Instance to such a list stores a
    /// null element.
    /// </summary>
    internal sealed class SingletonHolder199
    {

        protected internal static readonly SingletonHolder199 Instance;
    }

    internal sealed class SingletonHolder200
    {

        protected internal static readonly SingletonHolder200 Instance;
    }

    internal sealed class SingletonHolder201
    {

        internal static readonly SingletonHolder201 Instance;
    }

    internal sealed class SingletonHolder202
    {

        internal static readonly SingletonHolder202 Instance;
    }

    internal sealed class SingletonHolder203
    {

        protected internal static readonly SingletonHolder203 Instance;
    }

    internal sealed class SingletonHolder204
    {

        internal static readonly SingletonHolder204 Instance;
    }

    internal sealed class SingletonHolder205
    {

        protected internal static readonly SingletonHolder205 Instance;
    }

    internal sealed class SingletonHolder206
    {

        protected internal static readonly SingletonHolder206 Instance;
    }

    internal sealed class SingletonHolder207
    {

        protected internal static readonly SingletonHolder207 Instance;
    }

    internal sealed class SingletonHolder208
    {

        protected internal static readonly SingletonHolder208 Instance;
    }

    internal sealed class SingletonHolder209
    {

        internal static readonly SingletonHolder209 Instance;
    }

    internal sealed class SingletonHolder210
    {

        internal static readonly SingletonHolder210 Instance;
    }

    /// <summary>
    /// Highest-numbered holder. Like the others, it declares no constructor, so new
    /// SingletonHolder211() is available within the assembly.
    /// </summary>
    internal sealed class SingletonHolder211
    {

        /// <summary>
        /// Protected internal on a sealed class, so reachable exactly as internal. No initializer
        /// is present, so the value read is null.
        /// </summary>
        protected internal static readonly SingletonHolder211 Instance;
    }

}
