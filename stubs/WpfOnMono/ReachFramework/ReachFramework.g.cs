// Stand-in for WPF's ReachFramework under Mono, which has no WPF: the types and members that this program's assemblies
// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built
// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.
#pragma warning disable
namespace System.Printing
{
    public class PageImageableArea
    {
        public global::System.Double @ExtentHeight { get; }
        public global::System.Double @ExtentWidth { get; }
        public global::System.Double @OriginHeight { get; }
        public global::System.Double @OriginWidth { get; }
        public PageImageableArea() { }
    }
    public enum PageMediaSizeName : global::System.Int32
    {
        @Unknown = unchecked((global::System.Int32)(0)),
        @ISOA0 = unchecked((global::System.Int32)(1)),
        @ISOA1 = unchecked((global::System.Int32)(2)),
        @ISOA10 = unchecked((global::System.Int32)(3)),
        @ISOA2 = unchecked((global::System.Int32)(4)),
        @ISOA3 = unchecked((global::System.Int32)(5)),
        @ISOA3Rotated = unchecked((global::System.Int32)(6)),
        @ISOA3Extra = unchecked((global::System.Int32)(7)),
        @ISOA4 = unchecked((global::System.Int32)(8)),
        @ISOA4Rotated = unchecked((global::System.Int32)(9)),
        @ISOA4Extra = unchecked((global::System.Int32)(10)),
        @ISOA5 = unchecked((global::System.Int32)(11)),
        @ISOA5Rotated = unchecked((global::System.Int32)(12)),
        @ISOA5Extra = unchecked((global::System.Int32)(13)),
        @ISOA6 = unchecked((global::System.Int32)(14)),
        @ISOA6Rotated = unchecked((global::System.Int32)(15)),
        @ISOA7 = unchecked((global::System.Int32)(16)),
        @ISOA8 = unchecked((global::System.Int32)(17)),
        @ISOA9 = unchecked((global::System.Int32)(18)),
        @ISOB0 = unchecked((global::System.Int32)(19)),
        @ISOB1 = unchecked((global::System.Int32)(20)),
        @ISOB10 = unchecked((global::System.Int32)(21)),
        @ISOB2 = unchecked((global::System.Int32)(22)),
        @ISOB3 = unchecked((global::System.Int32)(23)),
        @ISOB4 = unchecked((global::System.Int32)(24)),
        @ISOB4Envelope = unchecked((global::System.Int32)(25)),
        @ISOB5Envelope = unchecked((global::System.Int32)(26)),
        @ISOB5Extra = unchecked((global::System.Int32)(27)),
        @ISOB7 = unchecked((global::System.Int32)(28)),
        @ISOB8 = unchecked((global::System.Int32)(29)),
        @ISOB9 = unchecked((global::System.Int32)(30)),
        @ISOC0 = unchecked((global::System.Int32)(31)),
        @ISOC1 = unchecked((global::System.Int32)(32)),
        @ISOC10 = unchecked((global::System.Int32)(33)),
        @ISOC2 = unchecked((global::System.Int32)(34)),
        @ISOC3 = unchecked((global::System.Int32)(35)),
        @ISOC3Envelope = unchecked((global::System.Int32)(36)),
        @ISOC4 = unchecked((global::System.Int32)(37)),
        @ISOC4Envelope = unchecked((global::System.Int32)(38)),
        @ISOC5 = unchecked((global::System.Int32)(39)),
        @ISOC5Envelope = unchecked((global::System.Int32)(40)),
        @ISOC6 = unchecked((global::System.Int32)(41)),
        @ISOC6Envelope = unchecked((global::System.Int32)(42)),
        @ISOC6C5Envelope = unchecked((global::System.Int32)(43)),
        @ISOC7 = unchecked((global::System.Int32)(44)),
        @ISOC8 = unchecked((global::System.Int32)(45)),
        @ISOC9 = unchecked((global::System.Int32)(46)),
        @ISODLEnvelope = unchecked((global::System.Int32)(47)),
        @ISODLEnvelopeRotated = unchecked((global::System.Int32)(48)),
        @ISOSRA3 = unchecked((global::System.Int32)(49)),
        @JapanQuadrupleHagakiPostcard = unchecked((global::System.Int32)(50)),
        @JISB0 = unchecked((global::System.Int32)(51)),
        @JISB1 = unchecked((global::System.Int32)(52)),
        @JISB10 = unchecked((global::System.Int32)(53)),
        @JISB2 = unchecked((global::System.Int32)(54)),
        @JISB3 = unchecked((global::System.Int32)(55)),
        @JISB4 = unchecked((global::System.Int32)(56)),
        @JISB4Rotated = unchecked((global::System.Int32)(57)),
        @JISB5 = unchecked((global::System.Int32)(58)),
        @JISB5Rotated = unchecked((global::System.Int32)(59)),
        @JISB6 = unchecked((global::System.Int32)(60)),
        @JISB6Rotated = unchecked((global::System.Int32)(61)),
        @JISB7 = unchecked((global::System.Int32)(62)),
        @JISB8 = unchecked((global::System.Int32)(63)),
        @JISB9 = unchecked((global::System.Int32)(64)),
        @JapanChou3Envelope = unchecked((global::System.Int32)(65)),
        @JapanChou3EnvelopeRotated = unchecked((global::System.Int32)(66)),
        @JapanChou4Envelope = unchecked((global::System.Int32)(67)),
        @JapanChou4EnvelopeRotated = unchecked((global::System.Int32)(68)),
        @JapanHagakiPostcard = unchecked((global::System.Int32)(69)),
        @JapanHagakiPostcardRotated = unchecked((global::System.Int32)(70)),
        @JapanKaku2Envelope = unchecked((global::System.Int32)(71)),
        @JapanKaku2EnvelopeRotated = unchecked((global::System.Int32)(72)),
        @JapanKaku3Envelope = unchecked((global::System.Int32)(73)),
        @JapanKaku3EnvelopeRotated = unchecked((global::System.Int32)(74)),
        @JapanYou4Envelope = unchecked((global::System.Int32)(75)),
        @NorthAmerica10x11 = unchecked((global::System.Int32)(76)),
        @NorthAmerica10x14 = unchecked((global::System.Int32)(77)),
        @NorthAmerica11x17 = unchecked((global::System.Int32)(78)),
        @NorthAmerica9x11 = unchecked((global::System.Int32)(79)),
        @NorthAmericaArchitectureASheet = unchecked((global::System.Int32)(80)),
        @NorthAmericaArchitectureBSheet = unchecked((global::System.Int32)(81)),
        @NorthAmericaArchitectureCSheet = unchecked((global::System.Int32)(82)),
        @NorthAmericaArchitectureDSheet = unchecked((global::System.Int32)(83)),
        @NorthAmericaArchitectureESheet = unchecked((global::System.Int32)(84)),
        @NorthAmericaCSheet = unchecked((global::System.Int32)(85)),
        @NorthAmericaDSheet = unchecked((global::System.Int32)(86)),
        @NorthAmericaESheet = unchecked((global::System.Int32)(87)),
        @NorthAmericaExecutive = unchecked((global::System.Int32)(88)),
        @NorthAmericaGermanLegalFanfold = unchecked((global::System.Int32)(89)),
        @NorthAmericaGermanStandardFanfold = unchecked((global::System.Int32)(90)),
        @NorthAmericaLegal = unchecked((global::System.Int32)(91)),
        @NorthAmericaLegalExtra = unchecked((global::System.Int32)(92)),
        @NorthAmericaLetter = unchecked((global::System.Int32)(93)),
        @NorthAmericaLetterRotated = unchecked((global::System.Int32)(94)),
        @NorthAmericaLetterExtra = unchecked((global::System.Int32)(95)),
        @NorthAmericaLetterPlus = unchecked((global::System.Int32)(96)),
        @NorthAmericaMonarchEnvelope = unchecked((global::System.Int32)(97)),
        @NorthAmericaNote = unchecked((global::System.Int32)(98)),
        @NorthAmericaNumber10Envelope = unchecked((global::System.Int32)(99)),
        @NorthAmericaNumber10EnvelopeRotated = unchecked((global::System.Int32)(100)),
        @NorthAmericaNumber9Envelope = unchecked((global::System.Int32)(101)),
        @NorthAmericaNumber11Envelope = unchecked((global::System.Int32)(102)),
        @NorthAmericaNumber12Envelope = unchecked((global::System.Int32)(103)),
        @NorthAmericaNumber14Envelope = unchecked((global::System.Int32)(104)),
        @NorthAmericaPersonalEnvelope = unchecked((global::System.Int32)(105)),
        @NorthAmericaQuarto = unchecked((global::System.Int32)(106)),
        @NorthAmericaStatement = unchecked((global::System.Int32)(107)),
        @NorthAmericaSuperA = unchecked((global::System.Int32)(108)),
        @NorthAmericaSuperB = unchecked((global::System.Int32)(109)),
        @NorthAmericaTabloid = unchecked((global::System.Int32)(110)),
        @NorthAmericaTabloidExtra = unchecked((global::System.Int32)(111)),
        @OtherMetricA4Plus = unchecked((global::System.Int32)(112)),
        @OtherMetricA3Plus = unchecked((global::System.Int32)(113)),
        @OtherMetricFolio = unchecked((global::System.Int32)(114)),
        @OtherMetricInviteEnvelope = unchecked((global::System.Int32)(115)),
        @OtherMetricItalianEnvelope = unchecked((global::System.Int32)(116)),
        @PRC1Envelope = unchecked((global::System.Int32)(117)),
        @PRC1EnvelopeRotated = unchecked((global::System.Int32)(118)),
        @PRC10Envelope = unchecked((global::System.Int32)(119)),
        @PRC10EnvelopeRotated = unchecked((global::System.Int32)(120)),
        @PRC16K = unchecked((global::System.Int32)(121)),
        @PRC16KRotated = unchecked((global::System.Int32)(122)),
        @PRC2Envelope = unchecked((global::System.Int32)(123)),
        @PRC2EnvelopeRotated = unchecked((global::System.Int32)(124)),
        @PRC32K = unchecked((global::System.Int32)(125)),
        @PRC32KRotated = unchecked((global::System.Int32)(126)),
        @PRC32KBig = unchecked((global::System.Int32)(127)),
        @PRC3Envelope = unchecked((global::System.Int32)(128)),
        @PRC3EnvelopeRotated = unchecked((global::System.Int32)(129)),
        @PRC4Envelope = unchecked((global::System.Int32)(130)),
        @PRC4EnvelopeRotated = unchecked((global::System.Int32)(131)),
        @PRC5Envelope = unchecked((global::System.Int32)(132)),
        @PRC5EnvelopeRotated = unchecked((global::System.Int32)(133)),
        @PRC6Envelope = unchecked((global::System.Int32)(134)),
        @PRC6EnvelopeRotated = unchecked((global::System.Int32)(135)),
        @PRC7Envelope = unchecked((global::System.Int32)(136)),
        @PRC7EnvelopeRotated = unchecked((global::System.Int32)(137)),
        @PRC8Envelope = unchecked((global::System.Int32)(138)),
        @PRC8EnvelopeRotated = unchecked((global::System.Int32)(139)),
        @PRC9Envelope = unchecked((global::System.Int32)(140)),
        @PRC9EnvelopeRotated = unchecked((global::System.Int32)(141)),
        @Roll04Inch = unchecked((global::System.Int32)(142)),
        @Roll06Inch = unchecked((global::System.Int32)(143)),
        @Roll08Inch = unchecked((global::System.Int32)(144)),
        @Roll12Inch = unchecked((global::System.Int32)(145)),
        @Roll15Inch = unchecked((global::System.Int32)(146)),
        @Roll18Inch = unchecked((global::System.Int32)(147)),
        @Roll22Inch = unchecked((global::System.Int32)(148)),
        @Roll24Inch = unchecked((global::System.Int32)(149)),
        @Roll30Inch = unchecked((global::System.Int32)(150)),
        @Roll36Inch = unchecked((global::System.Int32)(151)),
        @Roll54Inch = unchecked((global::System.Int32)(152)),
        @JapanDoubleHagakiPostcard = unchecked((global::System.Int32)(153)),
        @JapanDoubleHagakiPostcardRotated = unchecked((global::System.Int32)(154)),
        @JapanLPhoto = unchecked((global::System.Int32)(155)),
        @Japan2LPhoto = unchecked((global::System.Int32)(156)),
        @JapanYou1Envelope = unchecked((global::System.Int32)(157)),
        @JapanYou2Envelope = unchecked((global::System.Int32)(158)),
        @JapanYou3Envelope = unchecked((global::System.Int32)(159)),
        @JapanYou4EnvelopeRotated = unchecked((global::System.Int32)(160)),
        @JapanYou6Envelope = unchecked((global::System.Int32)(161)),
        @JapanYou6EnvelopeRotated = unchecked((global::System.Int32)(162)),
        @NorthAmerica4x6 = unchecked((global::System.Int32)(163)),
        @NorthAmerica4x8 = unchecked((global::System.Int32)(164)),
        @NorthAmerica5x7 = unchecked((global::System.Int32)(165)),
        @NorthAmerica8x10 = unchecked((global::System.Int32)(166)),
        @NorthAmerica10x12 = unchecked((global::System.Int32)(167)),
        @NorthAmerica14x17 = unchecked((global::System.Int32)(168)),
        @BusinessCard = unchecked((global::System.Int32)(169)),
        @CreditCard = unchecked((global::System.Int32)(170)),
    }
    public enum PageOrientation : global::System.Int32
    {
        @Unknown = unchecked((global::System.Int32)(0)),
        @Landscape = unchecked((global::System.Int32)(1)),
        @Portrait = unchecked((global::System.Int32)(2)),
        @ReverseLandscape = unchecked((global::System.Int32)(3)),
        @ReversePortrait = unchecked((global::System.Int32)(4)),
    }
    public class PrintCapabilities
    {
        public global::System.Printing.PageImageableArea @PageImageableArea { get { return field ??= new global::System.Printing.PageImageableArea(); } }
        public global::System.Collections.ObjectModel.ReadOnlyCollection<global::System.Printing.PageMediaSize> @PageMediaSizeCapability { get; }
        public PrintCapabilities() { }
    }
    public class PrintQueueException : global::System.Printing.PrintSystemException
    {
        public PrintQueueException() { }
    }
    public class PrintSystemException : global::System.SystemException
    {
        public PrintSystemException() { }
    }
}
namespace System.Windows.Xps.Packaging
{
    public class XpsDocument : global::System.Windows.Xps.Packaging.XpsPartBase
    {
        public XpsDocument(global::System.String @path, global::System.IO.FileAccess @packageAccess, global::System.IO.Packaging.CompressionOption @compressionOption) { }
        public XpsDocument(global::System.String @path, global::System.IO.FileAccess @packageAccess) { }
        public XpsDocument(global::System.IO.Packaging.Package @package, global::System.IO.Packaging.CompressionOption @compressionOption, global::System.String @path) { }
        public XpsDocument(global::System.IO.Packaging.Package @package, global::System.IO.Packaging.CompressionOption @compressionOption) { }
        public XpsDocument(global::System.IO.Packaging.Package @package) { }
        public void @Close() { }
        public XpsDocument() { }
    }
    public class XpsPartBase
    {
        public XpsPartBase() { }
    }
}
