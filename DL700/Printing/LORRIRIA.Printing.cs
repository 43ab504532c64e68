/*
 * Defines the paper and media sizes the printing code can name, and gives each one the text shown
 * for it. A label that is a bare size code uses a fixed Description. A label that contains words
 * uses LocalizableDescription, which names a key in the PrintingRes resources so the text can
 * follow the UI language. Only Unknown sets a number, so every other value is its position in the
 * list. The list is grouped by region and family rather than sorted, and several families are
 * split across it.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using LORRIRIA.Reports;
using System.Windows.Controls;
using System.ComponentModel.Design;
using System.Windows;
using VelleNix.Units;
using System.Windows.Threading;
using MTCommon;
using ObdaLio;
using VelleNix;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Printing
{
    public enum PageMediaSizeNameDesc
    {
        /// <summary>
        /// Unknown is pinned to 0, so default(PageMediaSizeNameDesc) and any field never assigned
        /// read as Unknown. Its label is localized because it is a phrase rather than a size code.
        /// </summary>
        [LocalizableDescription("UnknownPaperSize", typeof(LORRIRIA.Properties.PrintingRes))]
        Unknown = 0, //First item, indicates no page size is defined

        /// <summary>
        /// From here each value is one more than the one before: ISOA0 is 1, ISOA1 is 2, ISOA10 is
        /// 3 and ISOA2 is 4. Inserting, removing or moving a member shifts the number of every
        /// member after it. That changes anything that stores, compares or casts these values as
        /// integers.
        /// </summary>
        [Description("A0")]
        ISOA0,
        [Description("A1")]
        ISOA1,
        /// <summary>
        /// ISOA10 sits between ISOA1 and ISOA2 because the members follow the text order of their
        /// names, not paper size. Code that walks the members in declared order lists them this
        /// way.
        /// </summary>
        [Description("A10")]
        ISOA10,
        [Description("A2")]
        ISOA2,
        [Description("A3")]
        ISOA3,
        /// <summary>
        /// Rotated and Extra variants get localized labels because their text includes words. The
        /// resource key is the member name without the ISO prefix, so ISOA3Rotated uses A3Rotated.
        /// </summary>
        [LocalizableDescription("A3Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA3Rotated,
        [LocalizableDescription("A3Extra", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA3Extra,
        [Description("A4")]
        ISOA4,
        [LocalizableDescription("A4Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA4Rotated,
        [LocalizableDescription("A4Extra", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA4Extra,
        [Description("A5")]
        ISOA5,
        [LocalizableDescription("A5Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA5Rotated,
        [LocalizableDescription("A5Extra", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA5Extra,
        [Description("A6")]
        ISOA6,
        [LocalizableDescription("A6Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOA6Rotated,
        [Description("A7")]
        ISOA7,
        [Description("A8")]
        ISOA8,
        [Description("A9")]
        ISOA9,
        [Description("B0")]
        ISOB0,
        [Description("B1")]
        ISOB1,
        [Description("B10")]
        ISOB10,
        [Description("B2")]
        ISOB2,
        [Description("B3")]
        ISOB3,
        [Description("B4")]
        ISOB4,
        /// <summary>
        /// Inside the B and C series, envelope and extra variants use localized keys, while the
        /// plain sizes keep fixed text. ISOB4Envelope is 25 and ISOB5Envelope is 26.
        /// </summary>
        [LocalizableDescription("B4Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOB4Envelope,
        [LocalizableDescription("B5Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOB5Envelope,
        [LocalizableDescription("B5Extra", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOB5Extra,
        [Description("B7")]
        ISOB7,
        [Description("B8")]
        ISOB8,
        [Description("B9")]
        ISOB9,
        [Description("C0")]
        ISOC0,
        [Description("C1")]
        ISOC1,
        [Description("C10")]
        ISOC10,
        [Description("C2")]
        ISOC2,
        [Description("C3")]
        ISOC3,
        [LocalizableDescription("C3Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOC3Envelope,
        [Description("C4")]
        ISOC4,
        [LocalizableDescription("C4Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOC4Envelope,
        [Description("C5")]
        ISOC5,
        [LocalizableDescription("C5Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOC5Envelope,
        [Description("C6")]
        ISOC6,
        [LocalizableDescription("C6Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOC6Envelope,
        /// <summary>
        /// ISOC6C5Envelope follows the same pattern and drops the prefix for its key, C6C5Envelope.
        /// It is 43, between ISOC6Envelope and ISOC7.
        /// </summary>
        [LocalizableDescription("C6C5Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISOC6C5Envelope,
        [Description("C7")]
        ISOC7,
        [Description("C8")]
        ISOC8,
        [Description("C9")]
        ISOC9,
        [LocalizableDescription("DLEnvelope", typeof(LORRIRIA.Properties.PrintingRes))]
        ISODLEnvelope,
        [LocalizableDescription("DLEnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        ISODLEnvelopeRotated,
        /// <summary>
        /// "SRA 3" is shown exactly as written, space included, because a Description string is
        /// fixed text and is not looked up in any resource.
        /// </summary>
        [Description("SRA 3")]
        ISOSRA3,
        /// <summary>
        /// JapanQuadrupleHagakiPostcard is 50 and sits just before the JIS block. The other Hagaki
        /// postcards are far away at 69, 70, 153 and 154. Values follow this placement, not the
        /// family.
        /// </summary>
        [LocalizableDescription("QuadrupleHagakiPostcard", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanQuadrupleHagakiPostcard,
        /// <summary>
        /// The JIS members run from 51 to 64. Their keys spell the prefix out as
        /// JapaneseIndustrialStandard, so JISB0 uses JapaneseIndustrialStandardB0. Searching the
        /// resources by member name will not find these entries.
        /// </summary>
        [LocalizableDescription("JapaneseIndustrialStandardB0", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB0,
        [LocalizableDescription("JapaneseIndustrialStandardB1", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB1,
        [LocalizableDescription("JapaneseIndustrialStandardB10", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB10,
        [LocalizableDescription("JapaneseIndustrialStandardB2", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB2,
        [LocalizableDescription("JapaneseIndustrialStandardB3", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB3,
        [LocalizableDescription("JapaneseIndustrialStandardB4", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB4,
        [LocalizableDescription("JapaneseIndustrialStandardB4Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB4Rotated,
        [LocalizableDescription("JapaneseIndustrialStandardB5", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB5,
        [LocalizableDescription("JapaneseIndustrialStandardB5Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB5Rotated,
        [LocalizableDescription("JapaneseIndustrialStandardB6", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB6,
        [LocalizableDescription("JapaneseIndustrialStandardB6Rotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB6Rotated,
        [LocalizableDescription("JapaneseIndustrialStandardB7", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB7,
        [LocalizableDescription("JapaneseIndustrialStandardB8", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB8,
        [LocalizableDescription("JapaneseIndustrialStandardB9", typeof(LORRIRIA.Properties.PrintingRes))]
        JISB9,
        /// <summary>
        /// The Japanese envelope keys drop the Japan prefix, so JapanChou3Envelope uses
        /// Chou3Envelope. JapanYou4Envelope is 75 and sits in this block, while You1 to You3,
        /// You4EnvelopeRotated and You6 come much later, at 157 to 162.
        /// </summary>
        [LocalizableDescription("Chou3Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanChou3Envelope,
        [LocalizableDescription("Chou3EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanChou3EnvelopeRotated,
        [LocalizableDescription("Chou4Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanChou4Envelope,
        [LocalizableDescription("Chou4EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanChou4EnvelopeRotated,
        [LocalizableDescription("HagakiPostcard", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanHagakiPostcard,
        [LocalizableDescription("HagakiPostcardRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanHagakiPostcardRotated,
        [LocalizableDescription("Kaku2Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanKaku2Envelope,
        [LocalizableDescription("Kaku2EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanKaku2EnvelopeRotated,
        [LocalizableDescription("Kaku3Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanKaku3Envelope,
        [LocalizableDescription("Kaku3EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanKaku3EnvelopeRotated,
        [LocalizableDescription("You4Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou4Envelope,
        /// <summary>
        /// The NorthAmerica block starts at 76 with NorthAmerica10x11. Sizes given only by
        /// dimensions use fixed text such as "10 x 11". Named sizes use localized keys without the
        /// NorthAmerica prefix.
        /// </summary>
        [Description("10 x 11")]
        NorthAmerica10x11,
        [Description("10 x 14")]
        NorthAmerica10x14,
        [Description("11 x 17")]
        NorthAmerica11x17,
        [Description("9 x 11")]
        NorthAmerica9x11,
        /// <summary>
        /// ArchitectureASheet to ArchitectureESheet are 80 to 84. CSheet, DSheet and ESheet are
        /// separate members at 85 to 87, each with its own key.
        /// </summary>
        [LocalizableDescription("ArchitectureASheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaArchitectureASheet,
        [LocalizableDescription("ArchitectureBSheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaArchitectureBSheet,
        [LocalizableDescription("ArchitectureCSheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaArchitectureCSheet,
        [LocalizableDescription("ArchitectureDSheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaArchitectureDSheet,
        [LocalizableDescription("ArchitectureESheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaArchitectureESheet,
        [LocalizableDescription("CSheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaCSheet,
        [LocalizableDescription("DSheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaDSheet,
        [LocalizableDescription("ESheet", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaESheet,
        [LocalizableDescription("Executive", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaExecutive,
        /// <summary>
        /// Both fanfold members are part of the NorthAmerica block by name and value (89 and 90),
        /// and their keys omit that prefix.
        /// </summary>
        [LocalizableDescription("GermanLegalFanfold", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaGermanLegalFanfold,
        [LocalizableDescription("GermanStandardFanfold", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaGermanStandardFanfold,
        [LocalizableDescription("Legal", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLegal,
        [LocalizableDescription("LegalExtra", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLegalExtra,
        [LocalizableDescription("Letter", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLetter,
        [LocalizableDescription("LetterRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLetterRotated,
        [LocalizableDescription("LetterExtra", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLetterExtra,
        [LocalizableDescription("LetterPlus", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaLetterPlus,
        [LocalizableDescription("MonarchEnvelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaMonarchEnvelope,
        [LocalizableDescription("Note", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNote,
        /// <summary>
        /// These keys shorten Number to Num, so NorthAmericaNumber10Envelope uses Num10Envelope.
        /// The Number10 pair is 99 and 100, and NorthAmericaNumber9Envelope comes after it at 101.
        /// </summary>
        [LocalizableDescription("Num10Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber10Envelope,
        [LocalizableDescription("Num10EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber10EnvelopeRotated,
        [LocalizableDescription("Num9Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber9Envelope,
        [LocalizableDescription("Num11Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber11Envelope,
        [LocalizableDescription("Num12Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber12Envelope,
        [LocalizableDescription("Num14Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaNumber14Envelope,
        [LocalizableDescription("PersonalEnvelope", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaPersonalEnvelope,
        [LocalizableDescription("Quarto", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaQuarto,
        [LocalizableDescription("Statement", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaStatement,
        [LocalizableDescription("SuperA", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaSuperA,
        [LocalizableDescription("SuperB", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaSuperB,
        [LocalizableDescription("Tabloid", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaTabloid,
        [LocalizableDescription("TabloidExtra", typeof(LORRIRIA.Properties.PrintingRes))]
        NorthAmericaTabloidExtra,
        /// <summary>
        /// The OtherMetric members are 112 to 116 and their keys drop the prefix. The key A4Plus
        /// therefore belongs to OtherMetricA4Plus, not to any ISO member.
        /// </summary>
        [LocalizableDescription("A4Plus", typeof(LORRIRIA.Properties.PrintingRes))]
        OtherMetricA4Plus,
        [LocalizableDescription("A3Plus", typeof(LORRIRIA.Properties.PrintingRes))]
        OtherMetricA3Plus,
        [LocalizableDescription("Folio", typeof(LORRIRIA.Properties.PrintingRes))]
        OtherMetricFolio,
        [LocalizableDescription("InviteEnvelope", typeof(LORRIRIA.Properties.PrintingRes))]
        OtherMetricInviteEnvelope,
        [LocalizableDescription("ItalianEnvelope", typeof(LORRIRIA.Properties.PrintingRes))]
        OtherMetricItalianEnvelope,
        /// <summary>
        /// The PRC members run from 117 to 141. Their keys spell out PeoplesRepublicOfChina and add
        /// Num before envelope numbers. Names are ordered as text, so PRC10Envelope (119) and
        /// PRC16K (121) come before PRC2Envelope (123).
        /// </summary>
        [LocalizableDescription("PeoplesRepublicOfChinaNum1Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC1Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum1EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC1EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum10Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC10Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum10EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC10EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChina16K", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC16K,
        [LocalizableDescription("PeoplesRepublicOfChina16KRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC16KRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum2Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC2Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum2EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC2EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChina32K", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC32K,
        [LocalizableDescription("PeoplesRepublicOfChina32KRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC32KRotated,
        [LocalizableDescription("PeoplesRepublicOfChina32KBig", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC32KBig,
        [LocalizableDescription("PeoplesRepublicOfChinaNum3Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC3Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum3EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC3EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum4Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC4Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum4EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC4EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum5Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC5Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum5EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC5EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum6Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC6Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum6EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC6EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum7Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC7Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum7EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC7EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum8Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC8Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum8EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC8EnvelopeRotated,
        [LocalizableDescription("PeoplesRepublicOfChinaNum9Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC9Envelope,
        [LocalizableDescription("PeoplesRepublicOfChinaNum9EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        PRC9EnvelopeRotated,
        /// <summary>
        /// The roll widths are 142 to 152. Each key reverses the wording and drops the leading
        /// zero, so Roll04Inch uses Inch4WideRoll.
        /// </summary>
        [LocalizableDescription("Inch4WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll04Inch,
        [LocalizableDescription("Inch6WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll06Inch,
        [LocalizableDescription("Inch8WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll08Inch,
        [LocalizableDescription("Inch12WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll12Inch,
        [LocalizableDescription("Inch15WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll15Inch,
        [LocalizableDescription("Inch18WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll18Inch,
        [LocalizableDescription("Inch22WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll22Inch,
        [LocalizableDescription("Inch24WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll24Inch,
        [LocalizableDescription("Inch30WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll30Inch,
        [LocalizableDescription("Inch36WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll36Inch,
        [LocalizableDescription("Inch54WideRoll", typeof(LORRIRIA.Properties.PrintingRes))]
        Roll54Inch,
        /// <summary>
        /// After the rolls the list returns to Japanese sizes at 153 to 162. Japan2LPhoto is 156
        /// and its key spells the digit out as TwoLPhoto.
        /// </summary>
        [LocalizableDescription("DoubleHagakiPostcard", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanDoubleHagakiPostcard,
        [LocalizableDescription("DoubleHagakiPostcardRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanDoubleHagakiPostcardRotated,
        [LocalizableDescription("LPhoto", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanLPhoto,
        [LocalizableDescription("TwoLPhoto", typeof(LORRIRIA.Properties.PrintingRes))]
        Japan2LPhoto,
        [LocalizableDescription("You1Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou1Envelope,
        [LocalizableDescription("You2Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou2Envelope,
        [LocalizableDescription("You3Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou3Envelope,
        [LocalizableDescription("You4EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou4EnvelopeRotated,
        [LocalizableDescription("You6Envelope", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou6Envelope,
        [LocalizableDescription("You6EnvelopeRotated", typeof(LORRIRIA.Properties.PrintingRes))]
        JapanYou6EnvelopeRotated,
        /// <summary>
        /// The remaining North American dimension sizes are 163 to 168. They use fixed text like
        /// the 10 x 11 group, even though they are declared far from it.
        /// </summary>
        [Description("4 x 6")]
        NorthAmerica4x6,
        [Description("4 x 8")]
        NorthAmerica4x8,
        [Description("5 x 7")]
        NorthAmerica5x7,
        [Description("8 x 10")]
        NorthAmerica8x10,
        [Description("10 x 12")]
        NorthAmerica10x12,
        [Description("14 x 17")]
        NorthAmerica14x17,
        /// <summary>
        /// BusinessCard is 169 and CreditCard is 170. A member appended after CreditCard gets 171
        /// and is the only kind of addition that leaves every existing value unchanged.
        /// </summary>
        [LocalizableDescription("BusinessCard", typeof(LORRIRIA.Properties.PrintingRes))]
        BusinessCard,
        [LocalizableDescription("CreditCard", typeof(LORRIRIA.Properties.PrintingRes))]
        CreditCard
    }
}
