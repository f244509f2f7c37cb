/*
 * Maps readable names to one-character icon strings, held in the static class FontAwesomeSolid
 * nested inside the static partial class Icon. There are no fields, no constructor and no shared
 * state, so no order of calls is needed. Each getter simply returns its own fixed literal. The
 * codes rise strictly from F000 at the top to F83E at the bottom, so no code appears twice. Many
 * values in between are skipped. Callers read a property, such as Icon.FontAwesomeSolid.Search,
 * and place the string in text drawn with the matching icon font. Nothing here looks up, caches or
 * checks anything.
 */
using System;
using System.Collections.Generic;

namespace FenroRio.Helpers
{
public static partial class Icon
{
    /// <summary>
    /// Static table that maps readable names to icon glyphs. Each property returns a one-character
    /// string whose code point sits in the Unicode Private Use Area (U+E000 to U+F8FF). That range
    /// has no standard meaning, so a glyph only shows up when the element displaying it uses the
    /// icon font that defines these code points. With any other font the text renders as an empty
    /// box or as nothing at all.
    /// </summary>
    public static class FontAwesomeSolid
    {
        /// <summary>
        /// Each getter returns a string literal. C# interns literals, so every call returns the
        /// same string instance and allocates nothing.
        /// </summary>
        public static string GlassMartini
        {
            get { return "\uF000"; }
        }
        public static string Music
        {
            get { return "\uF001"; }
        }
        /// <summary>
        /// The getter holds no state and takes no input, so nothing can make it fail or return
        /// null. Because the value sits inside the property and is not a const, a change to this
        /// literal reaches callers in other assemblies without recompiling them. A const value
        /// would instead be copied into each caller at compile time.
        /// </summary>
        public static string Search
        {
            get { return "\uF002"; }
        }
        /// <summary>
        /// Heart is F004, but Search is F002. F003 has no entry, and gaps like this run through the
        /// whole table. Adding one to a code therefore does not reliably give the next entry: F002
        /// + 1 = F003, which no property returns. Code arithmetic should only be used inside the
        /// contiguous runs described further down.
        /// </summary>
        public static string Heart
        {
            get { return "\uF004"; }
        }
        /// <summary>
        /// Each entry has only a getter and no setter, so a caller cannot reassign a glyph. The
        /// only way to change what a name shows is to edit the literal here, and that change
        /// reaches every caller of the name at once.
        /// </summary>
        public static string Star
        {
            get { return "\uF005"; }
        }
        /// <summary>
        /// User (F007), Users (F0C0) and UserAlt (F406) are three separate glyphs whose codes are
        /// far apart. Neither the plural nor the Alt form can be reached from User by adding to its
        /// code. The UserAltSlash to UsersCog run further down is also a separate block.
        /// </summary>
        public static string User
        {
            get { return "\uF007"; }
        }
        public static string Film
        {
            get { return "\uF008"; }
        }
        public static string ThLarge
        {
            get { return "\uF009"; }
        }
        public static string Th
        {
            get { return "\uF00A"; }
        }
        public static string ThList
        {
            get { return "\uF00B"; }
        }
        /// <summary>
        /// Check is F00C, CheckCircle is F058, CheckSquare is F14A and CheckDouble is F560. A
        /// shared prefix in a name says nothing about where the code sits. Each variant must be
        /// read from its own property, not worked out from Check.
        /// </summary>
        public static string Check
        {
            get { return "\uF00C"; }
        }
        /// <summary>
        /// Times (F00D) sits next to Check (F00C). TimesCircle (F057) also sits next to CheckCircle
        /// (F058), so within these two pairs Times is one below Check. That relationship holds only
        /// for these two pairs and does not carry over to UserTimes (F235) or CalendarTimes (F273).
        /// </summary>
        public static string Times
        {
            get { return "\uF00D"; }
        }
        public static string SearchPlus
        {
            get { return "\uF00E"; }
        }
        public static string SearchMinus
        {
            get { return "\uF010"; }
        }
        public static string PowerOff
        {
            get { return "\uF011"; }
        }
        public static string Signal
        {
            get { return "\uF012"; }
        }
        /// <summary>
        /// Cog is F013 and Cogs is F085. UserCog (F4FE) and UsersCog (F509) belong to the user run
        /// further down. Singular and plural forms here are separate glyphs, not one glyph drawn at
        /// a different size.
        /// </summary>
        public static string Cog
        {
            get { return "\uF013"; }
        }
        public static string Home
        {
            get { return "\uF015"; }
        }
        public static string Clock
        {
            get { return "\uF017"; }
        }
        public static string Road
        {
            get { return "\uF018"; }
        }
        public static string Download
        {
            get { return "\uF019"; }
        }
        public static string Inbox
        {
            get { return "\uF01C"; }
        }
        /// <summary>
        /// Redo (F01E), Sync (F021) and, further down, Undo (F0E2) each have an Alt form with a
        /// much higher code: RedoAlt F2F9, SyncAlt F2F1 and UndoAlt F2EA. Swapping a name for its
        /// Alt form changes the code by hundreds, not by one.
        /// </summary>
        public static string Redo
        {
            get { return "\uF01E"; }
        }
        public static string Sync
        {
            get { return "\uF021"; }
        }
        public static string ListAlt
        {
            get { return "\uF022"; }
        }
        public static string Lock
        {
            get { return "\uF023"; }
        }
        public static string Flag
        {
            get { return "\uF024"; }
        }
        public static string Headphones
        {
            get { return "\uF025"; }
        }
        /// <summary>
        /// VolumeOff, VolumeDown and VolumeUp take the three consecutive codes F026, F027 and F028,
        /// so an index k from 0 to 2 maps to 0xF026 + k. For k = 1 that gives F027, VolumeDown.
        /// VolumeMute is F6A9 and lies far outside this run, so a fourth state cannot be reached by
        /// the same arithmetic.
        /// </summary>
        public static string VolumeOff
        {
            get { return "\uF026"; }
        }
        public static string VolumeDown
        {
            get { return "\uF027"; }
        }
        public static string VolumeUp
        {
            get { return "\uF028"; }
        }
        public static string Qrcode
        {
            get { return "\uF029"; }
        }
        public static string Barcode
        {
            get { return "\uF02A"; }
        }
        public static string Tag
        {
            get { return "\uF02B"; }
        }
        public static string Tags
        {
            get { return "\uF02C"; }
        }
        public static string Book
        {
            get { return "\uF02D"; }
        }
        public static string Bookmark
        {
            get { return "\uF02E"; }
        }
        public static string Print
        {
            get { return "\uF02F"; }
        }
        public static string Camera
        {
            get { return "\uF030"; }
        }
        /// <summary>
        /// Inside this class the simple name Font refers to this property. If a namespace that
        /// declares a Font type were imported into this file, that type would have to be written
        /// with its namespace inside the class body.
        /// </summary>
        public static string Font
        {
            get { return "\uF031"; }
        }
        public static string Bold
        {
            get { return "\uF032"; }
        }
        public static string Italic
        {
            get { return "\uF033"; }
        }
        public static string TextHeight
        {
            get { return "\uF034"; }
        }
        public static string TextWidth
        {
            get { return "\uF035"; }
        }
        /// <summary>
        /// AlignLeft, AlignCenter, AlignRight and AlignJustify take the consecutive codes F036 to
        /// F039. An alignment index k from 0 to 3 in that order maps to 0xF036 + k. For k = 2 that
        /// gives F038, AlignRight. F03A is List, so k must not go past 3.
        /// </summary>
        public static string AlignLeft
        {
            get { return "\uF036"; }
        }
        public static string AlignCenter
        {
            get { return "\uF037"; }
        }
        public static string AlignRight
        {
            get { return "\uF038"; }
        }
        public static string AlignJustify
        {
            get { return "\uF039"; }
        }
        /// <summary>
        /// Inside this class the simple name List refers to this property. The generic
        /// List&lt;T&gt; from System.Collections.Generic is still reachable because it takes a type
        /// argument.
        /// </summary>
        public static string List
        {
            get { return "\uF03A"; }
        }
        public static string Outdent
        {
            get { return "\uF03B"; }
        }
        public static string Indent
        {
            get { return "\uF03C"; }
        }
        /// <summary>
        /// Video is F03D and VideoSlash is F4E2. The slashed form is not next to the plain one, so
        /// a toggle between them needs both properties and cannot add a fixed offset.
        /// </summary>
        public static string Video
        {
            get { return "\uF03D"; }
        }
        /// <summary>
        /// Inside this class the simple name Image refers to this property, not to any type named
        /// Image that the imported namespaces might bring in.
        /// </summary>
        public static string Image
        {
            get { return "\uF03E"; }
        }
        public static string MapMarker
        {
            get { return "\uF041"; }
        }
        public static string Adjust
        {
            get { return "\uF042"; }
        }
        public static string Tint
        {
            get { return "\uF043"; }
        }
        public static string Edit
        {
            get { return "\uF044"; }
        }
        /// <summary>
        /// The player controls run from F048 to F052 in the order StepBackward, FastBackward,
        /// Backward, Play, Pause, Stop, Forward, then FastForward, StepForward and Eject. F04F has
        /// no entry, so the run is not symmetric around Play. Backward is Play minus 1, but
        /// FastForward is Play plus 5, not plus 2.
        /// </summary>
        public static string StepBackward
        {
            get { return "\uF048"; }
        }
        public static string FastBackward
        {
            get { return "\uF049"; }
        }
        public static string Backward
        {
            get { return "\uF04A"; }
        }
        /// <summary>
        /// Play (F04B), Pause (F04C) and Stop (F04D) are consecutive. The circled forms are not:
        /// PlayCircle is F144, PauseCircle is F28B and StopCircle is F28D. A state index that works
        /// for the plain three does not work for the circled three.
        /// </summary>
        public static string Play
        {
            get { return "\uF04B"; }
        }
        public static string Pause
        {
            get { return "\uF04C"; }
        }
        public static string Stop
        {
            get { return "\uF04D"; }
        }
        public static string Forward
        {
            get { return "\uF04E"; }
        }
        public static string FastForward
        {
            get { return "\uF050"; }
        }
        public static string StepForward
        {
            get { return "\uF051"; }
        }
        public static string Eject
        {
            get { return "\uF052"; }
        }
        /// <summary>
        /// ChevronLeft (F053) and ChevronRight (F054) form one pair, while ChevronUp (F077) and
        /// ChevronDown (F078) form another pair far away. A four-way direction therefore needs two
        /// bases. For example, left or right is F053 + k, and up or down is F077 + k, with k being
        /// 0 or 1.
        /// </summary>
        public static string ChevronLeft
        {
            get { return "\uF053"; }
        }
        public static string ChevronRight
        {
            get { return "\uF054"; }
        }
        /// <summary>
        /// PlusCircle, MinusCircle, TimesCircle, CheckCircle, QuestionCircle and InfoCircle fill
        /// F055 to F05A in that order. The plain Question (F128), Info (F129) and Exclamation
        /// (F12A) form a separate run. ExclamationCircle is F06A, outside both runs.
        /// </summary>
        public static string PlusCircle
        {
            get { return "\uF055"; }
        }
        public static string MinusCircle
        {
            get { return "\uF056"; }
        }
        public static string TimesCircle
        {
            get { return "\uF057"; }
        }
        public static string CheckCircle
        {
            get { return "\uF058"; }
        }
        public static string QuestionCircle
        {
            get { return "\uF059"; }
        }
        public static string InfoCircle
        {
            get { return "\uF05A"; }
        }
        public static string Crosshairs
        {
            get { return "\uF05B"; }
        }
        public static string Ban
        {
            get { return "\uF05E"; }
        }
        /// <summary>
        /// ArrowLeft, ArrowRight, ArrowUp and ArrowDown fill F060 to F063 in the order left, right,
        /// up, down. With that order, direction index 2 (up) maps to 0xF060 + 2 = F062. Other
        /// direction families in this table use different orders, so one offset table cannot serve
        /// all of them.
        /// </summary>
        public static string ArrowLeft
        {
            get { return "\uF060"; }
        }
        public static string ArrowRight
        {
            get { return "\uF061"; }
        }
        public static string ArrowUp
        {
            get { return "\uF062"; }
        }
        public static string ArrowDown
        {
            get { return "\uF063"; }
        }
        public static string Share
        {
            get { return "\uF064"; }
        }
        public static string Expand
        {
            get { return "\uF065"; }
        }
        public static string Compress
        {
            get { return "\uF066"; }
        }
        /// <summary>
        /// Plus (F067) and Minus (F068) are adjacent. PlusSquare (F0FE) and MinusSquare (F146) are
        /// not. The plus and minus pairs in circle form, F055 and F056, are adjacent again, so each
        /// family has to be checked on its own.
        /// </summary>
        public static string Plus
        {
            get { return "\uF067"; }
        }
        public static string Minus
        {
            get { return "\uF068"; }
        }
        public static string Asterisk
        {
            get { return "\uF069"; }
        }
        public static string ExclamationCircle
        {
            get { return "\uF06A"; }
        }
        public static string Gift
        {
            get { return "\uF06B"; }
        }
        public static string Leaf
        {
            get { return "\uF06C"; }
        }
        public static string Fire
        {
            get { return "\uF06D"; }
        }
        /// <summary>
        /// Eye is F06E and EyeSlash is F070. F06F has no entry, so a show and hide toggle maps to
        /// F06E + 2k for k being 0 or 1, not F06E + k.
        /// </summary>
        public static string Eye
        {
            get { return "\uF06E"; }
        }
        public static string EyeSlash
        {
            get { return "\uF070"; }
        }
        public static string ExclamationTriangle
        {
            get { return "\uF071"; }
        }
        public static string Plane
        {
            get { return "\uF072"; }
        }
        /// <summary>
        /// CalendarAlt (F073) has a lower code than Calendar (F133). The Alt suffix does not mean a
        /// higher code or a neighbouring one.
        /// </summary>
        public static string CalendarAlt
        {
            get { return "\uF073"; }
        }
        /// <summary>
        /// This property hides System.Random within the class body. Code added here that needs the
        /// random-number type must write System.Random in full.
        /// </summary>
        public static string Random
        {
            get { return "\uF074"; }
        }
        public static string Comment
        {
            get { return "\uF075"; }
        }
        public static string Magnet
        {
            get { return "\uF076"; }
        }
        public static string ChevronUp
        {
            get { return "\uF077"; }
        }
        public static string ChevronDown
        {
            get { return "\uF078"; }
        }
        public static string Retweet
        {
            get { return "\uF079"; }
        }
        public static string ShoppingCart
        {
            get { return "\uF07A"; }
        }
        /// <summary>
        /// Folder (F07B) and FolderOpen (F07C) are adjacent, so an open flag maps to 0xF07B + (open
        /// ? 1 : 0). FolderMinus (F65D) and FolderPlus (F65E) form a separate adjacent pair, with
        /// minus first.
        /// </summary>
        public static string Folder
        {
            get { return "\uF07B"; }
        }
        public static string FolderOpen
        {
            get { return "\uF07C"; }
        }
        public static string ChartBar
        {
            get { return "\uF080"; }
        }
        public static string CameraRetro
        {
            get { return "\uF083"; }
        }
        public static string Key
        {
            get { return "\uF084"; }
        }
        public static string Cogs
        {
            get { return "\uF085"; }
        }
        public static string Comments
        {
            get { return "\uF086"; }
        }
        /// <summary>
        /// Star (F005), StarHalf (F089) and StarHalfAlt (F5C0) are far apart. A rating shown as a
        /// row of full and half stars has to read the full and half glyphs from separate
        /// properties. For example, a rating of 3.5 would use Star three times and then StarHalf or
        /// StarHalfAlt once.
        /// </summary>
        public static string StarHalf
        {
            get { return "\uF089"; }
        }
        public static string Thumbtack
        {
            get { return "\uF08D"; }
        }
        public static string Trophy
        {
            get { return "\uF091"; }
        }
        public static string Upload
        {
            get { return "\uF093"; }
        }
        public static string Lemon
        {
            get { return "\uF094"; }
        }
        public static string Phone
        {
            get { return "\uF095"; }
        }
        public static string PhoneSquare
        {
            get { return "\uF098"; }
        }
        /// <summary>
        /// Four names relate to locking: Lock F023, Unlock F09C, UnlockAlt F13E and LockOpen F3C1.
        /// UserLock (F502) is a fifth. None of them are adjacent, so a locked or unlocked state
        /// must choose between two named properties.
        /// </summary>
        public static string Unlock
        {
            get { return "\uF09C"; }
        }
        public static string CreditCard
        {
            get { return "\uF09D"; }
        }
        public static string Rss
        {
            get { return "\uF09E"; }
        }
        public static string Hdd
        {
            get { return "\uF0A0"; }
        }
        public static string Bullhorn
        {
            get { return "\uF0A1"; }
        }
        public static string Certificate
        {
            get { return "\uF0A3"; }
        }
        /// <summary>
        /// The hand pointers fill F0A4 to F0A7 in the order right, left, up, down. That differs
        /// from the arrow run at F060, which is left, right, up, down. For up, the offset here is 2
        /// and gives F0A6. Using the arrow offsets would give F0A4 + 0 = F0A4 for left, which is
        /// HandPointRight.
        /// </summary>
        public static string HandPointRight
        {
            get { return "\uF0A4"; }
        }
        public static string HandPointLeft
        {
            get { return "\uF0A5"; }
        }
        public static string HandPointUp
        {
            get { return "\uF0A6"; }
        }
        public static string HandPointDown
        {
            get { return "\uF0A7"; }
        }
        /// <summary>
        /// ArrowCircleLeft to ArrowCircleDown fill F0A8 to F0AB in the same left, right, up, down
        /// order as ArrowLeft at F060. The same direction index works with either base: up is
        /// 0xF060 + 2 = F062 or 0xF0A8 + 2 = F0AA.
        /// </summary>
        public static string ArrowCircleLeft
        {
            get { return "\uF0A8"; }
        }
        public static string ArrowCircleRight
        {
            get { return "\uF0A9"; }
        }
        public static string ArrowCircleUp
        {
            get { return "\uF0AA"; }
        }
        public static string ArrowCircleDown
        {
            get { return "\uF0AB"; }
        }
        public static string Globe
        {
            get { return "\uF0AC"; }
        }
        public static string Wrench
        {
            get { return "\uF0AD"; }
        }
        public static string Tasks
        {
            get { return "\uF0AE"; }
        }
        public static string Filter
        {
            get { return "\uF0B0"; }
        }
        public static string Briefcase
        {
            get { return "\uF0B1"; }
        }
        public static string ArrowsAlt
        {
            get { return "\uF0B2"; }
        }
        /// <summary>
        /// Users (F0C0) begins a run with Link, Cloud, Flask, Cut, Copy, Paperclip, Save, Square,
        /// Bars, ListUl, ListOl, Strikethrough, Underline and Table up to F0CE. These sit together
        /// by code only, so neighbours in this run share no meaning that code can rely on.
        /// </summary>
        public static string Users
        {
            get { return "\uF0C0"; }
        }
        public static string Link
        {
            get { return "\uF0C1"; }
        }
        public static string Cloud
        {
            get { return "\uF0C2"; }
        }
        public static string Flask
        {
            get { return "\uF0C3"; }
        }
        /// <summary>
        /// Cut (F0C4) and Copy (F0C5) are adjacent, but Paste is F0EA, Clone is F24D and Clipboard
        /// is F328. A clipboard toolbar has to name each glyph and cannot add to Cut's code.
        /// </summary>
        public static string Cut
        {
            get { return "\uF0C4"; }
        }
        public static string Copy
        {
            get { return "\uF0C5"; }
        }
        public static string Paperclip
        {
            get { return "\uF0C6"; }
        }
        public static string Save
        {
            get { return "\uF0C7"; }
        }
        /// <summary>
        /// Square (F0C8) and SquareFull (F45C) are separate glyphs with unrelated codes. Inside
        /// this class, Square means this string property, so any other Square member would need
        /// qualifying.
        /// </summary>
        public static string Square
        {
            get { return "\uF0C8"; }
        }
        public static string Bars
        {
            get { return "\uF0C9"; }
        }
        /// <summary>
        /// ListUl (F0CA) and ListOl (F0CB) are adjacent, so an ordered flag maps to 0xF0CA +
        /// (ordered ? 1 : 0). List (F03A) and ListAlt (F022) are separate and far lower.
        /// </summary>
        public static string ListUl
        {
            get { return "\uF0CA"; }
        }
        public static string ListOl
        {
            get { return "\uF0CB"; }
        }
        public static string Strikethrough
        {
            get { return "\uF0CC"; }
        }
        public static string Underline
        {
            get { return "\uF0CD"; }
        }
        public static string Table
        {
            get { return "\uF0CE"; }
        }
        public static string Magic
        {
            get { return "\uF0D0"; }
        }
        public static string Truck
        {
            get { return "\uF0D1"; }
        }
        public static string MoneyBill
        {
            get { return "\uF0D6"; }
        }
        /// <summary>
        /// The carets fill F0D7 to F0DA in the order down, up, left, right. The square carets use
        /// yet another layout: down F150, up F151, right F152 and left F191. Offsets from one caret
        /// family do not carry to the other, and none of these orders match the arrow run at F060.
        /// </summary>
        public static string CaretDown
        {
            get { return "\uF0D7"; }
        }
        public static string CaretUp
        {
            get { return "\uF0D8"; }
        }
        public static string CaretLeft
        {
            get { return "\uF0D9"; }
        }
        public static string CaretRight
        {
            get { return "\uF0DA"; }
        }
        public static string Columns
        {
            get { return "\uF0DB"; }
        }
        /// <summary>
        /// Sort, SortDown and SortUp fill F0DC to F0DE. A three-way choice of none, down and up
        /// maps to 0xF0DC + k for k from 0 to 2, so for k = 2 the result is F0DE, SortUp. In the
        /// Alpha, Amount and Numeric pairs further down, Down comes first, so the Up form is always
        /// one above its Down form.
        /// </summary>
        public static string Sort
        {
            get { return "\uF0DC"; }
        }
        public static string SortDown
        {
            get { return "\uF0DD"; }
        }
        public static string SortUp
        {
            get { return "\uF0DE"; }
        }
        /// <summary>
        /// Envelope (F0E0), EnvelopeSquare (F199), EnvelopeOpen (F2B6) and EnvelopeOpenText (F658)
        /// are four separate glyphs, and no two of them are adjacent. A read or unread state needs
        /// two named properties, such as Envelope and EnvelopeOpen.
        /// </summary>
        public static string Envelope
        {
            get { return "\uF0E0"; }
        }
        public static string Undo
        {
            get { return "\uF0E2"; }
        }
        public static string Gavel
        {
            get { return "\uF0E3"; }
        }
        public static string Bolt
        {
            get { return "\uF0E7"; }
        }
        public static string Sitemap
        {
            get { return "\uF0E8"; }
        }
        public static string Umbrella
        {
            get { return "\uF0E9"; }
        }
        public static string Paste
        {
            get { return "\uF0EA"; }
        }
        public static string Lightbulb
        {
            get { return "\uF0EB"; }
        }
        public static string UserMd
        {
            get { return "\uF0F0"; }
        }
        public static string Stethoscope
        {
            get { return "\uF0F1"; }
        }
        public static string Suitcase
        {
            get { return "\uF0F2"; }
        }
        public static string Bell
        {
            get { return "\uF0F3"; }
        }
        public static string Coffee
        {
            get { return "\uF0F4"; }
        }
        /// <summary>
        /// Hospital (F0F8), HospitalAlt (F47D) and HospitalSymbol (F47E) are separate glyphs. Only
        /// the last two are adjacent.
        /// </summary>
        public static string Hospital
        {
            get { return "\uF0F8"; }
        }
        public static string Ambulance
        {
            get { return "\uF0F9"; }
        }
        public static string Medkit
        {
            get { return "\uF0FA"; }
        }
        public static string FighterJet
        {
            get { return "\uF0FB"; }
        }
        public static string Beer
        {
            get { return "\uF0FC"; }
        }
        public static string HSquare
        {
            get { return "\uF0FD"; }
        }
        public static string PlusSquare
        {
            get { return "\uF0FE"; }
        }
        /// <summary>
        /// AngleDoubleLeft, AngleDoubleRight, AngleDoubleUp and AngleDoubleDown fill F100 to F103.
        /// AngleLeft, AngleRight, AngleUp and AngleDown follow in the same order at F104 to F107.
        /// Each single form is its double form plus 4: for example, AngleDoubleUp F102 + 4 = F106,
        /// which is AngleUp.
        /// </summary>
        public static string AngleDoubleLeft
        {
            get { return "\uF100"; }
        }
        public static string AngleDoubleRight
        {
            get { return "\uF101"; }
        }
        public static string AngleDoubleUp
        {
            get { return "\uF102"; }
        }
        public static string AngleDoubleDown
        {
            get { return "\uF103"; }
        }
        public static string AngleLeft
        {
            get { return "\uF104"; }
        }
        public static string AngleRight
        {
            get { return "\uF105"; }
        }
        public static string AngleUp
        {
            get { return "\uF106"; }
        }
        public static string AngleDown
        {
            get { return "\uF107"; }
        }
        /// <summary>
        /// Desktop, Laptop, Tablet and Mobile fill F108 to F10B, so a device index k from 0 to 3
        /// maps to 0xF108 + k. MobileAlt (F3CD), TabletAlt (F3FA) and Tablets (F490) lie outside
        /// this run and are separate glyphs.
        /// </summary>
        public static string Desktop
        {
            get { return "\uF108"; }
        }
        public static string Laptop
        {
            get { return "\uF109"; }
        }
        public static string Tablet
        {
            get { return "\uF10A"; }
        }
        public static string Mobile
        {
            get { return "\uF10B"; }
        }
        public static string QuoteLeft
        {
            get { return "\uF10D"; }
        }
        public static string QuoteRight
        {
            get { return "\uF10E"; }
        }
        /// <summary>
        /// Spinner (F110) and CircleNotch (F1CE) return a plain character like every other entry.
        /// Nothing in this class rotates or animates them, so any motion has to come from the
        /// element that displays the string.
        /// </summary>
        public static string Spinner
        {
            get { return "\uF110"; }
        }
        public static string Circle
        {
            get { return "\uF111"; }
        }
        /// <summary>
        /// Smile, Frown and Meh fill F118 to F11A. Their variants are scattered: SmileWink F4DA,
        /// SmileBeam F5B8, FrownOpen F57A, MehBlank F5A4 and MehRollingEyes F5A5. A three-level
        /// mood maps to 0xF118 + k only for the plain three.
        /// </summary>
        public static string Smile
        {
            get { return "\uF118"; }
        }
        public static string Frown
        {
            get { return "\uF119"; }
        }
        public static string Meh
        {
            get { return "\uF11A"; }
        }
        public static string Gamepad
        {
            get { return "\uF11B"; }
        }
        public static string Keyboard
        {
            get { return "\uF11C"; }
        }
        public static string FlagCheckered
        {
            get { return "\uF11E"; }
        }
        public static string Terminal
        {
            get { return "\uF120"; }
        }
        public static string Code
        {
            get { return "\uF121"; }
        }
        public static string ReplyAll
        {
            get { return "\uF122"; }
        }
        public static string LocationArrow
        {
            get { return "\uF124"; }
        }
        public static string Crop
        {
            get { return "\uF125"; }
        }
        public static string CodeBranch
        {
            get { return "\uF126"; }
        }
        public static string Unlink
        {
            get { return "\uF127"; }
        }
        /// <summary>
        /// Question, Info and Exclamation fill F128 to F12A. A message level of 0 to 2, in that
        /// order, maps to 0xF128 + k, so level 1 gives F129. The circled and triangle forms
        /// elsewhere do not follow this order.
        /// </summary>
        public static string Question
        {
            get { return "\uF128"; }
        }
        public static string Info
        {
            get { return "\uF129"; }
        }
        public static string Exclamation
        {
            get { return "\uF12A"; }
        }
        public static string Superscript
        {
            get { return "\uF12B"; }
        }
        public static string Subscript
        {
            get { return "\uF12C"; }
        }
        public static string Eraser
        {
            get { return "\uF12D"; }
        }
        public static string PuzzlePiece
        {
            get { return "\uF12E"; }
        }
        /// <summary>
        /// Microphone (F130) and MicrophoneSlash (F131) are adjacent, so a muted flag maps to
        /// 0xF130 + (muted ? 1 : 0). MicrophoneAlt (F3C9) and MicrophoneAltSlash (F539) are not
        /// adjacent, so the same arithmetic fails for the Alt pair.
        /// </summary>
        public static string Microphone
        {
            get { return "\uF130"; }
        }
        public static string MicrophoneSlash
        {
            get { return "\uF131"; }
        }
        /// <summary>
        /// Inside this class, Calendar refers to this property. If a namespace that declares a
        /// Calendar type, such as System.Globalization, were imported here, that type would need
        /// its full name. CalendarPlus, CalendarMinus, CalendarTimes and CalendarCheck fill F271 to
        /// F274, while CalendarDay (F783) and CalendarWeek (F784) form a separate pair.
        /// </summary>
        public static string Calendar
        {
            get { return "\uF133"; }
        }
        public static string FireExtinguisher
        {
            get { return "\uF134"; }
        }
        public static string Rocket
        {
            get { return "\uF135"; }
        }
        /// <summary>
        /// ChevronCircleLeft to ChevronCircleDown fill F137 to F13A in the order left, right, up,
        /// down. That matches the ArrowLeft and ArrowCircleLeft runs, so the same direction index k
        /// gives 0xF137 + k here. It does not match the plain chevrons, which are split into two
        /// pairs.
        /// </summary>
        public static string ChevronCircleLeft
        {
            get { return "\uF137"; }
        }
        public static string ChevronCircleRight
        {
            get { return "\uF138"; }
        }
        public static string ChevronCircleUp
        {
            get { return "\uF139"; }
        }
        public static string ChevronCircleDown
        {
            get { return "\uF13A"; }
        }
        public static string Anchor
        {
            get { return "\uF13D"; }
        }
        public static string UnlockAlt
        {
            get { return "\uF13E"; }
        }
        public static string Bullseye
        {
            get { return "\uF140"; }
        }
        /// <summary>
        /// EllipsisH (F141) and EllipsisV (F142) are adjacent, so a vertical flag maps to 0xF141 +
        /// (vertical ? 1 : 0).
        /// </summary>
        public static string EllipsisH
        {
            get { return "\uF141"; }
        }
        public static string EllipsisV
        {
            get { return "\uF142"; }
        }
        public static string RssSquare
        {
            get { return "\uF143"; }
        }
        public static string PlayCircle
        {
            get { return "\uF144"; }
        }
        public static string MinusSquare
        {
            get { return "\uF146"; }
        }
        public static string CheckSquare
        {
            get { return "\uF14A"; }
        }
        public static string PenSquare
        {
            get { return "\uF14B"; }
        }
        public static string ShareSquare
        {
            get { return "\uF14D"; }
        }
        public static string Compass
        {
            get { return "\uF14E"; }
        }
        public static string CaretSquareDown
        {
            get { return "\uF150"; }
        }
        public static string CaretSquareUp
        {
            get { return "\uF151"; }
        }
        public static string CaretSquareRight
        {
            get { return "\uF152"; }
        }
        /// <summary>
        /// EuroSign through WonSign fill F153 to F159, seven consecutive codes in the order euro,
        /// pound, dollar, rupee, yen, ruble, won. F15A has no entry. LiraSign (F195), ShekelSign
        /// (F20B), Hryvnia (F6F2) and Tenge (F7D7) lie elsewhere, and the last two have no Sign
        /// suffix. A currency-to-glyph map has to list these explicitly.
        /// </summary>
        public static string EuroSign
        {
            get { return "\uF153"; }
        }
        public static string PoundSign
        {
            get { return "\uF154"; }
        }
        public static string DollarSign
        {
            get { return "\uF155"; }
        }
        public static string RupeeSign
        {
            get { return "\uF156"; }
        }
        public static string YenSign
        {
            get { return "\uF157"; }
        }
        public static string RubleSign
        {
            get { return "\uF158"; }
        }
        public static string WonSign
        {
            get { return "\uF159"; }
        }
        /// <summary>
        /// This property hides System.IO.File within the class body if that namespace is ever
        /// imported. In that case the type must be written as System.IO.File.
        /// </summary>
        public static string File
        {
            get { return "\uF15B"; }
        }
        /// <summary>
        /// FileAlt uses a different code from File. The Alt suffix marks a separate glyph, not
        /// another name for the same one.
        /// </summary>
        public static string FileAlt
        {
            get { return "\uF15C"; }
        }
        /// <summary>
        /// The sort pairs are SortAlphaDown and SortAlphaUp at F15D and F15E, then SortAmountDown
        /// and SortAmountUp at F160 and F161, then SortNumericDown and SortNumericUp at F162 and
        /// F163. F15F has no entry, so the pairs are not evenly spaced. In each pair, Up is Down +
        /// 1: for example, F160 + 1 = F161, SortAmountUp.
        /// </summary>
        public static string SortAlphaDown
        {
            get { return "\uF15D"; }
        }
        public static string SortAlphaUp
        {
            get { return "\uF15E"; }
        }
        public static string SortAmountDown
        {
            get { return "\uF160"; }
        }
        public static string SortAmountUp
        {
            get { return "\uF161"; }
        }
        public static string SortNumericDown
        {
            get { return "\uF162"; }
        }
        public static string SortNumericUp
        {
            get { return "\uF163"; }
        }
        /// <summary>
        /// ThumbsUp (F164) and ThumbsDown (F165) are adjacent, with Up first. That is the reverse
        /// of the sort pairs above, where Down comes first.
        /// </summary>
        public static string ThumbsUp
        {
            get { return "\uF164"; }
        }
        public static string ThumbsDown
        {
            get { return "\uF165"; }
        }
        /// <summary>
        /// Female (F182) and Male (F183) are adjacent. The symbol glyphs Venus, Mars and the rest
        /// form a separate run starting at F221.
        /// </summary>
        public static string Female
        {
            get { return "\uF182"; }
        }
        public static string Male
        {
            get { return "\uF183"; }
        }
        /// <summary>
        /// Sun (F185) and Moon (F186) are adjacent. CloudSun (F6C4) and CloudMoon (F6C3) are
        /// adjacent in the opposite order, with moon first.
        /// </summary>
        public static string Sun
        {
            get { return "\uF185"; }
        }
        public static string Moon
        {
            get { return "\uF186"; }
        }
        public static string Archive
        {
            get { return "\uF187"; }
        }
        public static string Bug
        {
            get { return "\uF188"; }
        }
        public static string CaretSquareLeft
        {
            get { return "\uF191"; }
        }
        public static string DotCircle
        {
            get { return "\uF192"; }
        }
        public static string Wheelchair
        {
            get { return "\uF193"; }
        }
        public static string LiraSign
        {
            get { return "\uF195"; }
        }
        public static string SpaceShuttle
        {
            get { return "\uF197"; }
        }
        public static string EnvelopeSquare
        {
            get { return "\uF199"; }
        }
        public static string University
        {
            get { return "\uF19C"; }
        }
        public static string GraduationCap
        {
            get { return "\uF19D"; }
        }
        public static string Language
        {
            get { return "\uF1AB"; }
        }
        public static string Fax
        {
            get { return "\uF1AC"; }
        }
        public static string Building
        {
            get { return "\uF1AD"; }
        }
        public static string Child
        {
            get { return "\uF1AE"; }
        }
        public static string Paw
        {
            get { return "\uF1B0"; }
        }
        /// <summary>
        /// Cube (F1B2) and Cubes (F1B3) are adjacent, as are Box (F466) and Boxes (F468) with F467
        /// skipped. BoxOpen is F49E.
        /// </summary>
        public static string Cube
        {
            get { return "\uF1B2"; }
        }
        public static string Cubes
        {
            get { return "\uF1B3"; }
        }
        public static string Recycle
        {
            get { return "\uF1B8"; }
        }
        public static string Car
        {
            get { return "\uF1B9"; }
        }
        public static string Taxi
        {
            get { return "\uF1BA"; }
        }
        public static string Tree
        {
            get { return "\uF1BB"; }
        }
        public static string Database
        {
            get { return "\uF1C0"; }
        }
        /// <summary>
        /// FilePdf, FileWord, FileExcel, FilePowerpoint, FileImage, FileArchive, FileAudio,
        /// FileVideo and FileCode fill F1C1 to F1C9, nine codes in that order. F1CA has no entry,
        /// so an index above 8 leaves the run. FileCsv (F6DD) and the File entries from F56C onward
        /// are outside this run, so a map from file type to glyph needs explicit entries for them.
        /// </summary>
        public static string FilePdf
        {
            get { return "\uF1C1"; }
        }
        public static string FileWord
        {
            get { return "\uF1C2"; }
        }
        public static string FileExcel
        {
            get { return "\uF1C3"; }
        }
        public static string FilePowerpoint
        {
            get { return "\uF1C4"; }
        }
        public static string FileImage
        {
            get { return "\uF1C5"; }
        }
        public static string FileArchive
        {
            get { return "\uF1C6"; }
        }
        public static string FileAudio
        {
            get { return "\uF1C7"; }
        }
        public static string FileVideo
        {
            get { return "\uF1C8"; }
        }
        public static string FileCode
        {
            get { return "\uF1C9"; }
        }
        public static string LifeRing
        {
            get { return "\uF1CD"; }
        }
        public static string CircleNotch
        {
            get { return "\uF1CE"; }
        }
        public static string PaperPlane
        {
            get { return "\uF1D8"; }
        }
        public static string History
        {
            get { return "\uF1DA"; }
        }
        public static string Heading
        {
            get { return "\uF1DC"; }
        }
        public static string Paragraph
        {
            get { return "\uF1DD"; }
        }
        public static string SlidersH
        {
            get { return "\uF1DE"; }
        }
        /// <summary>
        /// Share (F064), ShareSquare (F14D), ShareAlt (F1E0) and ShareAltSquare (F1E1) are four
        /// separate glyphs. Only the two Alt forms are adjacent.
        /// </summary>
        public static string ShareAlt
        {
            get { return "\uF1E0"; }
        }
        public static string ShareAltSquare
        {
            get { return "\uF1E1"; }
        }
        public static string Bomb
        {
            get { return "\uF1E2"; }
        }
        public static string Futbol
        {
            get { return "\uF1E3"; }
        }
        public static string Tty
        {
            get { return "\uF1E4"; }
        }
        public static string Binoculars
        {
            get { return "\uF1E5"; }
        }
        public static string Plug
        {
            get { return "\uF1E6"; }
        }
        public static string Newspaper
        {
            get { return "\uF1EA"; }
        }
        public static string Wifi
        {
            get { return "\uF1EB"; }
        }
        public static string Calculator
        {
            get { return "\uF1EC"; }
        }
        /// <summary>
        /// Bell is F0F3 and BellSlash is F1F6, so a notification-off toggle must choose between the
        /// two properties and cannot add an offset.
        /// </summary>
        public static string BellSlash
        {
            get { return "\uF1F6"; }
        }
        /// <summary>
        /// Trash and TrashAlt, like the other Name/NameAlt pairs, have distinct codes and are not
        /// interchangeable.
        /// </summary>
        public static string Trash
        {
            get { return "\uF1F8"; }
        }
        public static string Copyright
        {
            get { return "\uF1F9"; }
        }
        public static string At
        {
            get { return "\uF1FA"; }
        }
        public static string EyeDropper
        {
            get { return "\uF1FB"; }
        }
        public static string PaintBrush
        {
            get { return "\uF1FC"; }
        }
        public static string BirthdayCake
        {
            get { return "\uF1FD"; }
        }
        /// <summary>
        /// ChartBar is F080, and ChartArea (F1FE), ChartPie (F200) and ChartLine (F201) follow.
        /// F1FF has no entry, so the three later charts are not one contiguous run: a chart index k
        /// gives 0xF1FE + k correctly only for k = 0, and pie and line sit one further on.
        /// </summary>
        public static string ChartArea
        {
            get { return "\uF1FE"; }
        }
        public static string ChartPie
        {
            get { return "\uF200"; }
        }
        public static string ChartLine
        {
            get { return "\uF201"; }
        }
        /// <summary>
        /// ToggleOff (F204) and ToggleOn (F205) are adjacent with Off first. A boolean maps to
        /// 0xF204 + (on ? 1 : 0), so true gives F205.
        /// </summary>
        public static string ToggleOff
        {
            get { return "\uF204"; }
        }
        public static string ToggleOn
        {
            get { return "\uF205"; }
        }
        public static string Bicycle
        {
            get { return "\uF206"; }
        }
        public static string Bus
        {
            get { return "\uF207"; }
        }
        public static string ClosedCaptioning
        {
            get { return "\uF20A"; }
        }
        public static string ShekelSign
        {
            get { return "\uF20B"; }
        }
        public static string CartPlus
        {
            get { return "\uF217"; }
        }
        public static string CartArrowDown
        {
            get { return "\uF218"; }
        }
        public static string Ship
        {
            get { return "\uF21A"; }
        }
        public static string UserSecret
        {
            get { return "\uF21B"; }
        }
        public static string Motorcycle
        {
            get { return "\uF21C"; }
        }
        public static string StreetView
        {
            get { return "\uF21D"; }
        }
        public static string Heartbeat
        {
            get { return "\uF21E"; }
        }
        /// <summary>
        /// Venus through Genderless fill F221 to F22D, thirteen consecutive codes: Venus, Mars,
        /// Mercury, Transgender, TransgenderAlt, VenusDouble, MarsDouble, VenusMars, MarsStroke,
        /// MarsStrokeV, MarsStrokeH, Neuter, Genderless. An index k from 0 to 12 maps to 0xF221 +
        /// k, so k = 7 gives F228, VenusMars.
        /// </summary>
        public static string Venus
        {
            get { return "\uF221"; }
        }
        public static string Mars
        {
            get { return "\uF222"; }
        }
        public static string Mercury
        {
            get { return "\uF223"; }
        }
        public static string Transgender
        {
            get { return "\uF224"; }
        }
        public static string TransgenderAlt
        {
            get { return "\uF225"; }
        }
        public static string VenusDouble
        {
            get { return "\uF226"; }
        }
        public static string MarsDouble
        {
            get { return "\uF227"; }
        }
        public static string VenusMars
        {
            get { return "\uF228"; }
        }
        public static string MarsStroke
        {
            get { return "\uF229"; }
        }
        public static string MarsStrokeV
        {
            get { return "\uF22A"; }
        }
        public static string MarsStrokeH
        {
            get { return "\uF22B"; }
        }
        public static string Neuter
        {
            get { return "\uF22C"; }
        }
        public static string Genderless
        {
            get { return "\uF22D"; }
        }
        public static string Server
        {
            get { return "\uF233"; }
        }
        /// <summary>
        /// UserPlus (F234) and UserTimes (F235) are adjacent, but UserMinus is F503 inside the
        /// later user run. An add and remove pair of buttons built from these names must read each
        /// property.
        /// </summary>
        public static string UserPlus
        {
            get { return "\uF234"; }
        }
        public static string UserTimes
        {
            get { return "\uF235"; }
        }
        public static string Bed
        {
            get { return "\uF236"; }
        }
        public static string Train
        {
            get { return "\uF238"; }
        }
        public static string Subway
        {
            get { return "\uF239"; }
        }
        /// <summary>
        /// BatteryFull, BatteryThreeQuarters, BatteryHalf, BatteryQuarter and BatteryEmpty fill
        /// F240 to F244, going from full to empty. A level index k from 0 to 4 maps to 0xF240 + k,
        /// so k = 2 gives F242, BatteryHalf. F245 is MousePointer, so any computed index must be
        /// clamped to at most 4.
        /// </summary>
        public static string BatteryFull
        {
            get { return "\uF240"; }
        }
        public static string BatteryThreeQuarters
        {
            get { return "\uF241"; }
        }
        public static string BatteryHalf
        {
            get { return "\uF242"; }
        }
        public static string BatteryQuarter
        {
            get { return "\uF243"; }
        }
        public static string BatteryEmpty
        {
            get { return "\uF244"; }
        }
        public static string MousePointer
        {
            get { return "\uF245"; }
        }
        /// <summary>
        /// Despite the leading I, ICursor is a string property like every other entry here, not an
        /// interface. It returns F246.
        /// </summary>
        public static string ICursor
        {
            get { return "\uF246"; }
        }
        public static string ObjectGroup
        {
            get { return "\uF247"; }
        }
        public static string ObjectUngroup
        {
            get { return "\uF248"; }
        }
        public static string StickyNote
        {
            get { return "\uF249"; }
        }
        public static string Clone
        {
            get { return "\uF24D"; }
        }
        public static string BalanceScale
        {
            get { return "\uF24E"; }
        }
        /// <summary>
        /// HourglassStart, HourglassHalf and HourglassEnd fill F251 to F253, and Hourglass follows
        /// at F254. A three-stage progress index k maps to 0xF251 + k. For k = 3, the result is the
        /// plain Hourglass, not a fourth stage.
        /// </summary>
        public static string HourglassStart
        {
            get { return "\uF251"; }
        }
        public static string HourglassHalf
        {
            get { return "\uF252"; }
        }
        public static string HourglassEnd
        {
            get { return "\uF253"; }
        }
        public static string Hourglass
        {
            get { return "\uF254"; }
        }
        /// <summary>
        /// HandRock, HandPaper, HandScissors, HandLizard and HandSpock fill F255 to F259, so a
        /// choice index k from 0 to 4 maps to 0xF255 + k. HandPointer (F25A) and HandPeace (F25B)
        /// follow at once, so indexes 5 and 6 reach them rather than failing.
        /// </summary>
        public static string HandRock
        {
            get { return "\uF255"; }
        }
        public static string HandPaper
        {
            get { return "\uF256"; }
        }
        public static string HandScissors
        {
            get { return "\uF257"; }
        }
        public static string HandLizard
        {
            get { return "\uF258"; }
        }
        public static string HandSpock
        {
            get { return "\uF259"; }
        }
        public static string HandPointer
        {
            get { return "\uF25A"; }
        }
        public static string HandPeace
        {
            get { return "\uF25B"; }
        }
        public static string Trademark
        {
            get { return "\uF25C"; }
        }
        public static string Registered
        {
            get { return "\uF25D"; }
        }
        public static string Tv
        {
            get { return "\uF26C"; }
        }
        public static string CalendarPlus
        {
            get { return "\uF271"; }
        }
        public static string CalendarMinus
        {
            get { return "\uF272"; }
        }
        public static string CalendarTimes
        {
            get { return "\uF273"; }
        }
        public static string CalendarCheck
        {
            get { return "\uF274"; }
        }
        public static string Industry
        {
            get { return "\uF275"; }
        }
        public static string MapPin
        {
            get { return "\uF276"; }
        }
        public static string MapSigns
        {
            get { return "\uF277"; }
        }
        public static string Map
        {
            get { return "\uF279"; }
        }
        public static string CommentAlt
        {
            get { return "\uF27A"; }
        }
        /// <summary>
        /// PauseCircle is F28B and StopCircle is F28D, with F28C skipped. PlayCircle is F144, far
        /// below both.
        /// </summary>
        public static string PauseCircle
        {
            get { return "\uF28B"; }
        }
        public static string StopCircle
        {
            get { return "\uF28D"; }
        }
        public static string ShoppingBag
        {
            get { return "\uF290"; }
        }
        public static string ShoppingBasket
        {
            get { return "\uF291"; }
        }
        public static string Hashtag
        {
            get { return "\uF292"; }
        }
        /// <summary>
        /// Percent and Percentage, which appears further down, are two different glyphs with two
        /// different codes.
        /// </summary>
        public static string Percent
        {
            get { return "\uF295"; }
        }
        public static string UniversalAccess
        {
            get { return "\uF29A"; }
        }
        public static string Blind
        {
            get { return "\uF29D"; }
        }
        public static string AudioDescription
        {
            get { return "\uF29E"; }
        }
        public static string PhoneVolume
        {
            get { return "\uF2A0"; }
        }
        public static string Braille
        {
            get { return "\uF2A1"; }
        }
        public static string AssistiveListeningSystems
        {
            get { return "\uF2A2"; }
        }
        public static string AmericanSignLanguageInterpreting
        {
            get { return "\uF2A3"; }
        }
        public static string Deaf
        {
            get { return "\uF2A4"; }
        }
        public static string SignLanguage
        {
            get { return "\uF2A7"; }
        }
        public static string LowVision
        {
            get { return "\uF2A8"; }
        }
        public static string Handshake
        {
            get { return "\uF2B5"; }
        }
        public static string EnvelopeOpen
        {
            get { return "\uF2B6"; }
        }
        public static string AddressBook
        {
            get { return "\uF2B9"; }
        }
        public static string AddressCard
        {
            get { return "\uF2BB"; }
        }
        public static string UserCircle
        {
            get { return "\uF2BD"; }
        }
        public static string IdBadge
        {
            get { return "\uF2C1"; }
        }
        public static string IdCard
        {
            get { return "\uF2C2"; }
        }
        /// <summary>
        /// ThermometerFull, ThermometerThreeQuarters, ThermometerHalf, ThermometerQuarter and
        /// ThermometerEmpty fill F2C7 to F2CB, in the same full-to-empty order as the battery run.
        /// The same level index k from 0 to 4 works as 0xF2C7 + k. The plain Thermometer is F491
        /// and is not part of this run.
        /// </summary>
        public static string ThermometerFull
        {
            get { return "\uF2C7"; }
        }
        public static string ThermometerThreeQuarters
        {
            get { return "\uF2C8"; }
        }
        public static string ThermometerHalf
        {
            get { return "\uF2C9"; }
        }
        public static string ThermometerQuarter
        {
            get { return "\uF2CA"; }
        }
        public static string ThermometerEmpty
        {
            get { return "\uF2CB"; }
        }
        public static string Shower
        {
            get { return "\uF2CC"; }
        }
        public static string Bath
        {
            get { return "\uF2CD"; }
        }
        public static string Podcast
        {
            get { return "\uF2CE"; }
        }
        /// <summary>
        /// WindowMaximize, WindowMinimize and WindowRestore fill F2D0 to F2D2, but WindowClose is
        /// F410. A title-bar set of four buttons cannot be built from one base.
        /// </summary>
        public static string WindowMaximize
        {
            get { return "\uF2D0"; }
        }
        public static string WindowMinimize
        {
            get { return "\uF2D1"; }
        }
        public static string WindowRestore
        {
            get { return "\uF2D2"; }
        }
        public static string Microchip
        {
            get { return "\uF2DB"; }
        }
        public static string Snowflake
        {
            get { return "\uF2DC"; }
        }
        public static string UtensilSpoon
        {
            get { return "\uF2E5"; }
        }
        public static string Utensils
        {
            get { return "\uF2E7"; }
        }
        public static string UndoAlt
        {
            get { return "\uF2EA"; }
        }
        public static string TrashAlt
        {
            get { return "\uF2ED"; }
        }
        public static string SyncAlt
        {
            get { return "\uF2F1"; }
        }
        public static string Stopwatch
        {
            get { return "\uF2F2"; }
        }
        /// <summary>
        /// SignOutAlt (F2F5) comes before SignInAlt (F2F6). A signed-in flag maps to 0xF2F5 +
        /// (signedIn ? 0 : 1), so the sign-in glyph is shown when the flag is false. No plain
        /// SignIn or SignOut entry exists in this table.
        /// </summary>
        public static string SignOutAlt
        {
            get { return "\uF2F5"; }
        }
        public static string SignInAlt
        {
            get { return "\uF2F6"; }
        }
        public static string RedoAlt
        {
            get { return "\uF2F9"; }
        }
        public static string Poo
        {
            get { return "\uF2FE"; }
        }
        public static string Images
        {
            get { return "\uF302"; }
        }
        public static string PencilAlt
        {
            get { return "\uF303"; }
        }
        public static string Pen
        {
            get { return "\uF304"; }
        }
        public static string PenAlt
        {
            get { return "\uF305"; }
        }
        /// <summary>
        /// LongArrowAltDown, Left, Right and Up fill F309 to F30C in alphabetical order: down,
        /// left, right, up. ArrowAltCircleDown to ArrowAltCircleUp use the same order at F358 to
        /// F35B. For up, the offset is 3, giving F30C or F35B. Under the left, right, up, down
        /// order of ArrowLeft, up would be offset 2.
        /// </summary>
        public static string LongArrowAltDown
        {
            get { return "\uF309"; }
        }
        public static string LongArrowAltLeft
        {
            get { return "\uF30A"; }
        }
        public static string LongArrowAltRight
        {
            get { return "\uF30B"; }
        }
        public static string LongArrowAltUp
        {
            get { return "\uF30C"; }
        }
        public static string ExpandArrowsAlt
        {
            get { return "\uF31E"; }
        }
        public static string Clipboard
        {
            get { return "\uF328"; }
        }
        /// <summary>
        /// ArrowsAltH (F337) and ArrowsAltV (F338) are adjacent. ArrowsAlt (F0B2), ExpandArrowsAlt
        /// (F31E) and CompressArrowsAlt (F78C) are separate. Expand (F065) and Compress (F066) form
        /// their own adjacent pair.
        /// </summary>
        public static string ArrowsAltH
        {
            get { return "\uF337"; }
        }
        public static string ArrowsAltV
        {
            get { return "\uF338"; }
        }
        public static string ArrowAltCircleDown
        {
            get { return "\uF358"; }
        }
        public static string ArrowAltCircleLeft
        {
            get { return "\uF359"; }
        }
        public static string ArrowAltCircleRight
        {
            get { return "\uF35A"; }
        }
        public static string ArrowAltCircleUp
        {
            get { return "\uF35B"; }
        }
        public static string ExternalLinkAlt
        {
            get { return "\uF35D"; }
        }
        public static string ExternalLinkSquareAlt
        {
            get { return "\uF360"; }
        }
        public static string ExchangeAlt
        {
            get { return "\uF362"; }
        }
        /// <summary>
        /// CloudDownloadAlt (F381) and CloudUploadAlt (F382) are adjacent, with download first.
        /// Download (F019), Upload (F093), FileDownload (F56D) and FileUpload (F574) are four more
        /// separate glyphs for the same two directions.
        /// </summary>
        public static string CloudDownloadAlt
        {
            get { return "\uF381"; }
        }
        public static string CloudUploadAlt
        {
            get { return "\uF382"; }
        }
        public static string Gem
        {
            get { return "\uF3A5"; }
        }
        /// <summary>
        /// LevelDownAlt (F3BE) and LevelUpAlt (F3BF) are adjacent with Down first, the same order
        /// as the sort pairs.
        /// </summary>
        public static string LevelDownAlt
        {
            get { return "\uF3BE"; }
        }
        public static string LevelUpAlt
        {
            get { return "\uF3BF"; }
        }
        public static string LockOpen
        {
            get { return "\uF3C1"; }
        }
        public static string MapMarkerAlt
        {
            get { return "\uF3C5"; }
        }
        public static string MicrophoneAlt
        {
            get { return "\uF3C9"; }
        }
        public static string MobileAlt
        {
            get { return "\uF3CD"; }
        }
        public static string MoneyBillAlt
        {
            get { return "\uF3D1"; }
        }
        public static string PhoneSlash
        {
            get { return "\uF3DD"; }
        }
        public static string Portrait
        {
            get { return "\uF3E0"; }
        }
        public static string Reply
        {
            get { return "\uF3E5"; }
        }
        public static string ShieldAlt
        {
            get { return "\uF3ED"; }
        }
        public static string TabletAlt
        {
            get { return "\uF3FA"; }
        }
        public static string TachometerAlt
        {
            get { return "\uF3FD"; }
        }
        public static string TicketAlt
        {
            get { return "\uF3FF"; }
        }
        public static string UserAlt
        {
            get { return "\uF406"; }
        }
        public static string WindowClose
        {
            get { return "\uF410"; }
        }
        public static string BaseballBall
        {
            get { return "\uF433"; }
        }
        public static string BasketballBall
        {
            get { return "\uF434"; }
        }
        public static string BowlingBall
        {
            get { return "\uF436"; }
        }
        /// <summary>
        /// Chess and its pieces are not evenly spaced: Chess F439, ChessBishop F43A, ChessBoard
        /// F43C, ChessKing F43F, ChessKnight F441, ChessPawn F443, ChessQueen F445, ChessRook F447.
        /// A piece index cannot be turned into a code by arithmetic, so a lookup must name each
        /// property.
        /// </summary>
        public static string Chess
        {
            get { return "\uF439"; }
        }
        public static string ChessBishop
        {
            get { return "\uF43A"; }
        }
        public static string ChessBoard
        {
            get { return "\uF43C"; }
        }
        public static string ChessKing
        {
            get { return "\uF43F"; }
        }
        public static string ChessKnight
        {
            get { return "\uF441"; }
        }
        public static string ChessPawn
        {
            get { return "\uF443"; }
        }
        public static string ChessQueen
        {
            get { return "\uF445"; }
        }
        public static string ChessRook
        {
            get { return "\uF447"; }
        }
        public static string Dumbbell
        {
            get { return "\uF44B"; }
        }
        public static string FootballBall
        {
            get { return "\uF44E"; }
        }
        public static string GolfBall
        {
            get { return "\uF450"; }
        }
        public static string HockeyPuck
        {
            get { return "\uF453"; }
        }
        public static string Quidditch
        {
            get { return "\uF458"; }
        }
        public static string SquareFull
        {
            get { return "\uF45C"; }
        }
        public static string TableTennis
        {
            get { return "\uF45D"; }
        }
        public static string VolleyballBall
        {
            get { return "\uF45F"; }
        }
        public static string Allergies
        {
            get { return "\uF461"; }
        }
        public static string BandAid
        {
            get { return "\uF462"; }
        }
        public static string Box
        {
            get { return "\uF466"; }
        }
        public static string Boxes
        {
            get { return "\uF468"; }
        }
        public static string BriefcaseMedical
        {
            get { return "\uF469"; }
        }
        public static string Burn
        {
            get { return "\uF46A"; }
        }
        public static string Capsules
        {
            get { return "\uF46B"; }
        }
        public static string ClipboardCheck
        {
            get { return "\uF46C"; }
        }
        public static string ClipboardList
        {
            get { return "\uF46D"; }
        }
        public static string Diagnoses
        {
            get { return "\uF470"; }
        }
        public static string Dna
        {
            get { return "\uF471"; }
        }
        public static string Dolly
        {
            get { return "\uF472"; }
        }
        public static string DollyFlatbed
        {
            get { return "\uF474"; }
        }
        public static string FileMedical
        {
            get { return "\uF477"; }
        }
        public static string FileMedicalAlt
        {
            get { return "\uF478"; }
        }
        public static string FirstAid
        {
            get { return "\uF479"; }
        }
        public static string HospitalAlt
        {
            get { return "\uF47D"; }
        }
        public static string HospitalSymbol
        {
            get { return "\uF47E"; }
        }
        public static string IdCardAlt
        {
            get { return "\uF47F"; }
        }
        public static string NotesMedical
        {
            get { return "\uF481"; }
        }
        public static string Pallet
        {
            get { return "\uF482"; }
        }
        public static string Pills
        {
            get { return "\uF484"; }
        }
        public static string PrescriptionBottle
        {
            get { return "\uF485"; }
        }
        public static string PrescriptionBottleAlt
        {
            get { return "\uF486"; }
        }
        public static string Procedures
        {
            get { return "\uF487"; }
        }
        public static string ShippingFast
        {
            get { return "\uF48B"; }
        }
        public static string Smoking
        {
            get { return "\uF48D"; }
        }
        public static string Syringe
        {
            get { return "\uF48E"; }
        }
        public static string Tablets
        {
            get { return "\uF490"; }
        }
        public static string Thermometer
        {
            get { return "\uF491"; }
        }
        public static string Vial
        {
            get { return "\uF492"; }
        }
        public static string Vials
        {
            get { return "\uF493"; }
        }
        public static string Warehouse
        {
            get { return "\uF494"; }
        }
        /// <summary>
        /// Weight is F496 and WeightHanging is F5CD. They are separate glyphs, and the shared
        /// prefix says nothing about their codes.
        /// </summary>
        public static string Weight
        {
            get { return "\uF496"; }
        }
        public static string XRay
        {
            get { return "\uF497"; }
        }
        public static string BoxOpen
        {
            get { return "\uF49E"; }
        }
        /// <summary>
        /// The comment glyphs are spread out: Comment F075, Comments F086, CommentAlt F27A,
        /// CommentDots F4AD, CommentSlash F4B3, CommentDollar F651, CommentsDollar F653 and
        /// CommentMedical F7F5. No two are adjacent, so each has to be read by name.
        /// </summary>
        public static string CommentDots
        {
            get { return "\uF4AD"; }
        }
        public static string CommentSlash
        {
            get { return "\uF4B3"; }
        }
        public static string Couch
        {
            get { return "\uF4B8"; }
        }
        public static string Donate
        {
            get { return "\uF4B9"; }
        }
        public static string Dove
        {
            get { return "\uF4BA"; }
        }
        public static string HandHolding
        {
            get { return "\uF4BD"; }
        }
        public static string HandHoldingHeart
        {
            get { return "\uF4BE"; }
        }
        public static string HandHoldingUsd
        {
            get { return "\uF4C0"; }
        }
        public static string Hands
        {
            get { return "\uF4C2"; }
        }
        public static string HandsHelping
        {
            get { return "\uF4C4"; }
        }
        public static string ParachuteBox
        {
            get { return "\uF4CD"; }
        }
        public static string PeopleCarry
        {
            get { return "\uF4CE"; }
        }
        public static string PiggyBank
        {
            get { return "\uF4D3"; }
        }
        public static string Ribbon
        {
            get { return "\uF4D6"; }
        }
        public static string Route
        {
            get { return "\uF4D7"; }
        }
        public static string Seedling
        {
            get { return "\uF4D8"; }
        }
        public static string Sign
        {
            get { return "\uF4D9"; }
        }
        public static string SmileWink
        {
            get { return "\uF4DA"; }
        }
        public static string Tape
        {
            get { return "\uF4DB"; }
        }
        public static string TruckLoading
        {
            get { return "\uF4DE"; }
        }
        public static string TruckMoving
        {
            get { return "\uF4DF"; }
        }
        public static string VideoSlash
        {
            get { return "\uF4E2"; }
        }
        public static string WineGlass
        {
            get { return "\uF4E3"; }
        }
        /// <summary>
        /// UserAltSlash through UsersCog fill F4FA to F509, sixteen consecutive codes. The run
        /// crosses from F4FF (UserEdit) to F500 (UserFriends) without a gap. UserMinus at F503 sits
        /// inside it, while UserPlus and UserTimes lie far below at F234 and F235.
        /// </summary>
        public static string UserAltSlash
        {
            get { return "\uF4FA"; }
        }
        public static string UserAstronaut
        {
            get { return "\uF4FB"; }
        }
        public static string UserCheck
        {
            get { return "\uF4FC"; }
        }
        public static string UserClock
        {
            get { return "\uF4FD"; }
        }
        public static string UserCog
        {
            get { return "\uF4FE"; }
        }
        public static string UserEdit
        {
            get { return "\uF4FF"; }
        }
        public static string UserFriends
        {
            get { return "\uF500"; }
        }
        public static string UserGraduate
        {
            get { return "\uF501"; }
        }
        public static string UserLock
        {
            get { return "\uF502"; }
        }
        public static string UserMinus
        {
            get { return "\uF503"; }
        }
        public static string UserNinja
        {
            get { return "\uF504"; }
        }
        public static string UserShield
        {
            get { return "\uF505"; }
        }
        public static string UserSlash
        {
            get { return "\uF506"; }
        }
        public static string UserTag
        {
            get { return "\uF507"; }
        }
        public static string UserTie
        {
            get { return "\uF508"; }
        }
        public static string UsersCog
        {
            get { return "\uF509"; }
        }
        public static string Blender
        {
            get { return "\uF517"; }
        }
        public static string BookOpen
        {
            get { return "\uF518"; }
        }
        public static string BroadcastTower
        {
            get { return "\uF519"; }
        }
        public static string Broom
        {
            get { return "\uF51A"; }
        }
        public static string Chalkboard
        {
            get { return "\uF51B"; }
        }
        public static string ChalkboardTeacher
        {
            get { return "\uF51C"; }
        }
        public static string Church
        {
            get { return "\uF51D"; }
        }
        public static string Coins
        {
            get { return "\uF51E"; }
        }
        public static string CompactDisc
        {
            get { return "\uF51F"; }
        }
        public static string Crow
        {
            get { return "\uF520"; }
        }
        public static string Crown
        {
            get { return "\uF521"; }
        }
        /// <summary>
        /// Dice is F522, and the single faces follow in alphabetical order: DiceFive F523, DiceFour
        /// F524, DiceOne F525, DiceSix F526, DiceThree F527, DiceTwo F528. A face value cannot be
        /// added to a base. For example, value 1 is F525 and value 2 is F528, so a lookup must map
        /// each value by name.
        /// </summary>
        public static string Dice
        {
            get { return "\uF522"; }
        }
        public static string DiceFive
        {
            get { return "\uF523"; }
        }
        public static string DiceFour
        {
            get { return "\uF524"; }
        }
        public static string DiceOne
        {
            get { return "\uF525"; }
        }
        public static string DiceSix
        {
            get { return "\uF526"; }
        }
        public static string DiceThree
        {
            get { return "\uF527"; }
        }
        public static string DiceTwo
        {
            get { return "\uF528"; }
        }
        public static string Divide
        {
            get { return "\uF529"; }
        }
        public static string DoorClosed
        {
            get { return "\uF52A"; }
        }
        public static string DoorOpen
        {
            get { return "\uF52B"; }
        }
        /// <summary>
        /// This static property named Equals hides the inherited static object.Equals(object,
        /// object) when called through this class. A call such as FontAwesomeSolid.Equals(a, b)
        /// resolves to this string property and will not compile as a method call. To compare
        /// values, use object.Equals or string.Equals instead.
        /// </summary>
        public static string Equals
        {
            get { return "\uF52C"; }
        }
        public static string Feather
        {
            get { return "\uF52D"; }
        }
        public static string Frog
        {
            get { return "\uF52E"; }
        }
        public static string GasPump
        {
            get { return "\uF52F"; }
        }
        public static string Glasses
        {
            get { return "\uF530"; }
        }
        /// <summary>
        /// The comparison glyphs are Equals F52C, GreaterThan F531, GreaterThanEqual F532, LessThan
        /// F536, LessThanEqual F537 and NotEqual F53E. Each strict and or-equal pair is adjacent,
        /// so the or-equal form is one above the strict form. The pairs themselves are not evenly
        /// spaced.
        /// </summary>
        public static string GreaterThan
        {
            get { return "\uF531"; }
        }
        public static string GreaterThanEqual
        {
            get { return "\uF532"; }
        }
        public static string Helicopter
        {
            get { return "\uF533"; }
        }
        public static string Infinity
        {
            get { return "\uF534"; }
        }
        public static string KiwiBird
        {
            get { return "\uF535"; }
        }
        public static string LessThan
        {
            get { return "\uF536"; }
        }
        public static string LessThanEqual
        {
            get { return "\uF537"; }
        }
        /// <summary>
        /// Within the class body, Memory refers to this property rather than to
        /// System.Memory&lt;T&gt;. The generic type is still reachable with its type argument.
        /// </summary>
        public static string Memory
        {
            get { return "\uF538"; }
        }
        public static string MicrophoneAltSlash
        {
            get { return "\uF539"; }
        }
        /// <summary>
        /// MoneyBill is F0D6 and MoneyBillAlt is F3D1. MoneyBillWave, MoneyBillWaveAlt, MoneyCheck
        /// and MoneyCheckAlt fill F53A to F53D, so in this later run each Alt form is one above its
        /// plain form.
        /// </summary>
        public static string MoneyBillWave
        {
            get { return "\uF53A"; }
        }
        public static string MoneyBillWaveAlt
        {
            get { return "\uF53B"; }
        }
        public static string MoneyCheck
        {
            get { return "\uF53C"; }
        }
        public static string MoneyCheckAlt
        {
            get { return "\uF53D"; }
        }
        public static string NotEqual
        {
            get { return "\uF53E"; }
        }
        public static string Palette
        {
            get { return "\uF53F"; }
        }
        public static string Parking
        {
            get { return "\uF540"; }
        }
        public static string Percentage
        {
            get { return "\uF541"; }
        }
        public static string ProjectDiagram
        {
            get { return "\uF542"; }
        }
        public static string Receipt
        {
            get { return "\uF543"; }
        }
        public static string Robot
        {
            get { return "\uF544"; }
        }
        /// <summary>
        /// Ruler, RulerCombined, RulerHorizontal and RulerVertical fill F545 to F548. A horizontal
        /// or vertical choice maps to 0xF547 + (vertical ? 1 : 0).
        /// </summary>
        public static string Ruler
        {
            get { return "\uF545"; }
        }
        public static string RulerCombined
        {
            get { return "\uF546"; }
        }
        public static string RulerHorizontal
        {
            get { return "\uF547"; }
        }
        public static string RulerVertical
        {
            get { return "\uF548"; }
        }
        public static string School
        {
            get { return "\uF549"; }
        }
        public static string Screwdriver
        {
            get { return "\uF54A"; }
        }
        public static string ShoePrints
        {
            get { return "\uF54B"; }
        }
        public static string Skull
        {
            get { return "\uF54C"; }
        }
        public static string SmokingBan
        {
            get { return "\uF54D"; }
        }
        public static string Store
        {
            get { return "\uF54E"; }
        }
        public static string StoreAlt
        {
            get { return "\uF54F"; }
        }
        /// <summary>
        /// Within the class body, Stream refers to this property. If System.IO is imported here,
        /// the stream type must be written as System.IO.Stream.
        /// </summary>
        public static string Stream
        {
            get { return "\uF550"; }
        }
        public static string Stroopwafel
        {
            get { return "\uF551"; }
        }
        public static string Toolbox
        {
            get { return "\uF552"; }
        }
        public static string Tshirt
        {
            get { return "\uF553"; }
        }
        public static string Walking
        {
            get { return "\uF554"; }
        }
        public static string Wallet
        {
            get { return "\uF555"; }
        }
        public static string Angry
        {
            get { return "\uF556"; }
        }
        public static string Archway
        {
            get { return "\uF557"; }
        }
        public static string Atlas
        {
            get { return "\uF558"; }
        }
        public static string Award
        {
            get { return "\uF559"; }
        }
        public static string Backspace
        {
            get { return "\uF55A"; }
        }
        public static string BezierCurve
        {
            get { return "\uF55B"; }
        }
        public static string Bong
        {
            get { return "\uF55C"; }
        }
        public static string Brush
        {
            get { return "\uF55D"; }
        }
        public static string BusAlt
        {
            get { return "\uF55E"; }
        }
        public static string Cannabis
        {
            get { return "\uF55F"; }
        }
        public static string CheckDouble
        {
            get { return "\uF560"; }
        }
        public static string Cocktail
        {
            get { return "\uF561"; }
        }
        public static string ConciergeBell
        {
            get { return "\uF562"; }
        }
        public static string Cookie
        {
            get { return "\uF563"; }
        }
        public static string CookieBite
        {
            get { return "\uF564"; }
        }
        public static string CropAlt
        {
            get { return "\uF565"; }
        }
        public static string DigitalTachograph
        {
            get { return "\uF566"; }
        }
        public static string Dizzy
        {
            get { return "\uF567"; }
        }
        public static string DraftingCompass
        {
            get { return "\uF568"; }
        }
        public static string Drum
        {
            get { return "\uF569"; }
        }
        public static string DrumSteelpan
        {
            get { return "\uF56A"; }
        }
        public static string FeatherAlt
        {
            get { return "\uF56B"; }
        }
        /// <summary>
        /// FileContract, FileDownload, FileExport, FileImport, FileInvoice, FileInvoiceDollar,
        /// FilePrescription, FileSignature and FileUpload fill F56C to F574. This is a second File
        /// run with nine entries, separate from the FilePdf run at F1C1. FileExport (F56E) and
        /// FileImport (F56F) are adjacent, so an import flag maps to 0xF56E + (import ? 1 : 0).
        /// </summary>
        public static string FileContract
        {
            get { return "\uF56C"; }
        }
        public static string FileDownload
        {
            get { return "\uF56D"; }
        }
        public static string FileExport
        {
            get { return "\uF56E"; }
        }
        public static string FileImport
        {
            get { return "\uF56F"; }
        }
        public static string FileInvoice
        {
            get { return "\uF570"; }
        }
        public static string FileInvoiceDollar
        {
            get { return "\uF571"; }
        }
        public static string FilePrescription
        {
            get { return "\uF572"; }
        }
        public static string FileSignature
        {
            get { return "\uF573"; }
        }
        public static string FileUpload
        {
            get { return "\uF574"; }
        }
        public static string Fill
        {
            get { return "\uF575"; }
        }
        public static string FillDrip
        {
            get { return "\uF576"; }
        }
        public static string Fingerprint
        {
            get { return "\uF577"; }
        }
        public static string Fish
        {
            get { return "\uF578"; }
        }
        public static string Flushed
        {
            get { return "\uF579"; }
        }
        public static string FrownOpen
        {
            get { return "\uF57A"; }
        }
        public static string GlassMartiniAlt
        {
            get { return "\uF57B"; }
        }
        /// <summary>
        /// GlobeAfrica (F57C), GlobeAmericas (F57D) and GlobeAsia (F57E) are consecutive, but
        /// GlobeEurope is F7A2 and the plain Globe is F0AC. A region-to-glyph map can use
        /// arithmetic for the first three only, and Europe and the fallback must be named.
        /// </summary>
        public static string GlobeAfrica
        {
            get { return "\uF57C"; }
        }
        public static string GlobeAmericas
        {
            get { return "\uF57D"; }
        }
        public static string GlobeAsia
        {
            get { return "\uF57E"; }
        }
        public static string Grimace
        {
            get { return "\uF57F"; }
        }
        /// <summary>
        /// Grin through GrinWink fill F580 to F58C, thirteen consecutive codes. The order is Grin,
        /// GrinAlt, GrinBeam, GrinBeamSweat, GrinHearts, GrinSquint, GrinSquintTears, GrinStars,
        /// GrinTears, GrinTongue, GrinTongueSquint, GrinTongueWink, GrinWink. An index k from 0 to
        /// 12 maps to 0xF580 + k, and F58D, which follows, is GripHorizontal.
        /// </summary>
        public static string Grin
        {
            get { return "\uF580"; }
        }
        public static string GrinAlt
        {
            get { return "\uF581"; }
        }
        public static string GrinBeam
        {
            get { return "\uF582"; }
        }
        public static string GrinBeamSweat
        {
            get { return "\uF583"; }
        }
        public static string GrinHearts
        {
            get { return "\uF584"; }
        }
        public static string GrinSquint
        {
            get { return "\uF585"; }
        }
        public static string GrinSquintTears
        {
            get { return "\uF586"; }
        }
        public static string GrinStars
        {
            get { return "\uF587"; }
        }
        public static string GrinTears
        {
            get { return "\uF588"; }
        }
        public static string GrinTongue
        {
            get { return "\uF589"; }
        }
        public static string GrinTongueSquint
        {
            get { return "\uF58A"; }
        }
        public static string GrinTongueWink
        {
            get { return "\uF58B"; }
        }
        public static string GrinWink
        {
            get { return "\uF58C"; }
        }
        public static string GripHorizontal
        {
            get { return "\uF58D"; }
        }
        public static string GripVertical
        {
            get { return "\uF58E"; }
        }
        public static string HeadphonesAlt
        {
            get { return "\uF58F"; }
        }
        public static string Headset
        {
            get { return "\uF590"; }
        }
        public static string Highlighter
        {
            get { return "\uF591"; }
        }
        public static string HotTub
        {
            get { return "\uF593"; }
        }
        public static string Hotel
        {
            get { return "\uF594"; }
        }
        public static string Joint
        {
            get { return "\uF595"; }
        }
        /// <summary>
        /// Kiss, KissBeam, KissWinkHeart, Laugh, LaughBeam, LaughSquint and LaughWink fill F596 to
        /// F59C. The Laugh entries start at F599, so Laugh is 0xF596 + 3.
        /// </summary>
        public static string Kiss
        {
            get { return "\uF596"; }
        }
        public static string KissBeam
        {
            get { return "\uF597"; }
        }
        public static string KissWinkHeart
        {
            get { return "\uF598"; }
        }
        public static string Laugh
        {
            get { return "\uF599"; }
        }
        public static string LaughBeam
        {
            get { return "\uF59A"; }
        }
        public static string LaughSquint
        {
            get { return "\uF59B"; }
        }
        public static string LaughWink
        {
            get { return "\uF59C"; }
        }
        public static string LuggageCart
        {
            get { return "\uF59D"; }
        }
        public static string MapMarked
        {
            get { return "\uF59F"; }
        }
        public static string MapMarkedAlt
        {
            get { return "\uF5A0"; }
        }
        public static string Marker
        {
            get { return "\uF5A1"; }
        }
        public static string Medal
        {
            get { return "\uF5A2"; }
        }
        public static string MehBlank
        {
            get { return "\uF5A4"; }
        }
        public static string MehRollingEyes
        {
            get { return "\uF5A5"; }
        }
        public static string Monument
        {
            get { return "\uF5A6"; }
        }
        public static string MortarPestle
        {
            get { return "\uF5A7"; }
        }
        public static string PaintRoller
        {
            get { return "\uF5AA"; }
        }
        public static string Passport
        {
            get { return "\uF5AB"; }
        }
        public static string PenFancy
        {
            get { return "\uF5AC"; }
        }
        public static string PenNib
        {
            get { return "\uF5AD"; }
        }
        public static string PencilRuler
        {
            get { return "\uF5AE"; }
        }
        /// <summary>
        /// PlaneArrival (F5AF) and PlaneDeparture (F5B0) are adjacent with arrival first. The plain
        /// Plane is F072.
        /// </summary>
        public static string PlaneArrival
        {
            get { return "\uF5AF"; }
        }
        public static string PlaneDeparture
        {
            get { return "\uF5B0"; }
        }
        public static string Prescription
        {
            get { return "\uF5B1"; }
        }
        /// <summary>
        /// SadCry (F5B3) and SadTear (F5B4) are adjacent. F5B2 and F5B5 have no entry.
        /// </summary>
        public static string SadCry
        {
            get { return "\uF5B3"; }
        }
        public static string SadTear
        {
            get { return "\uF5B4"; }
        }
        public static string ShuttleVan
        {
            get { return "\uF5B6"; }
        }
        public static string Signature
        {
            get { return "\uF5B7"; }
        }
        public static string SmileBeam
        {
            get { return "\uF5B8"; }
        }
        public static string SolarPanel
        {
            get { return "\uF5BA"; }
        }
        public static string Spa
        {
            get { return "\uF5BB"; }
        }
        public static string Splotch
        {
            get { return "\uF5BC"; }
        }
        public static string SprayCan
        {
            get { return "\uF5BD"; }
        }
        public static string Stamp
        {
            get { return "\uF5BF"; }
        }
        public static string StarHalfAlt
        {
            get { return "\uF5C0"; }
        }
        public static string SuitcaseRolling
        {
            get { return "\uF5C1"; }
        }
        public static string Surprise
        {
            get { return "\uF5C2"; }
        }
        public static string Swatchbook
        {
            get { return "\uF5C3"; }
        }
        public static string Swimmer
        {
            get { return "\uF5C4"; }
        }
        public static string SwimmingPool
        {
            get { return "\uF5C5"; }
        }
        public static string TintSlash
        {
            get { return "\uF5C7"; }
        }
        public static string Tired
        {
            get { return "\uF5C8"; }
        }
        public static string Tooth
        {
            get { return "\uF5C9"; }
        }
        public static string UmbrellaBeach
        {
            get { return "\uF5CA"; }
        }
        public static string VectorSquare
        {
            get { return "\uF5CB"; }
        }
        public static string WeightHanging
        {
            get { return "\uF5CD"; }
        }
        public static string WineGlassAlt
        {
            get { return "\uF5CE"; }
        }
        public static string AirFreshener
        {
            get { return "\uF5D0"; }
        }
        public static string AppleAlt
        {
            get { return "\uF5D1"; }
        }
        public static string Atom
        {
            get { return "\uF5D2"; }
        }
        public static string Bone
        {
            get { return "\uF5D7"; }
        }
        public static string BookReader
        {
            get { return "\uF5DA"; }
        }
        public static string Brain
        {
            get { return "\uF5DC"; }
        }
        /// <summary>
        /// The car glyphs are Car F1B9, CarAlt F5DE, CarBattery F5DF, CarCrash F5E1 and CarSide
        /// F5E4. Taxi at F1BA sits next to Car, not next to the other car entries.
        /// </summary>
        public static string CarAlt
        {
            get { return "\uF5DE"; }
        }
        public static string CarBattery
        {
            get { return "\uF5DF"; }
        }
        public static string CarCrash
        {
            get { return "\uF5E1"; }
        }
        public static string CarSide
        {
            get { return "\uF5E4"; }
        }
        public static string ChargingStation
        {
            get { return "\uF5E7"; }
        }
        public static string Directions
        {
            get { return "\uF5EB"; }
        }
        public static string DrawPolygon
        {
            get { return "\uF5EE"; }
        }
        public static string LaptopCode
        {
            get { return "\uF5FC"; }
        }
        public static string LayerGroup
        {
            get { return "\uF5FD"; }
        }
        public static string Microscope
        {
            get { return "\uF610"; }
        }
        public static string OilCan
        {
            get { return "\uF613"; }
        }
        /// <summary>
        /// Poop (F619), Poo (F2FE) and PooStorm (F75A) are three separate glyphs. The similar names
        /// do not share a code.
        /// </summary>
        public static string Poop
        {
            get { return "\uF619"; }
        }
        public static string Shapes
        {
            get { return "\uF61F"; }
        }
        public static string StarOfLife
        {
            get { return "\uF621"; }
        }
        /// <summary>
        /// Teeth (F62E) and TeethOpen (F62F) are adjacent, so an open flag maps to 0xF62E + (open ?
        /// 1 : 0).
        /// </summary>
        public static string Teeth
        {
            get { return "\uF62E"; }
        }
        public static string TeethOpen
        {
            get { return "\uF62F"; }
        }
        public static string TheaterMasks
        {
            get { return "\uF630"; }
        }
        public static string TrafficLight
        {
            get { return "\uF637"; }
        }
        public static string TruckMonster
        {
            get { return "\uF63B"; }
        }
        public static string TruckPickup
        {
            get { return "\uF63C"; }
        }
        public static string Ad
        {
            get { return "\uF641"; }
        }
        public static string Ankh
        {
            get { return "\uF644"; }
        }
        public static string Bible
        {
            get { return "\uF647"; }
        }
        public static string BusinessTime
        {
            get { return "\uF64A"; }
        }
        public static string City
        {
            get { return "\uF64F"; }
        }
        public static string CommentDollar
        {
            get { return "\uF651"; }
        }
        public static string CommentsDollar
        {
            get { return "\uF653"; }
        }
        public static string Cross
        {
            get { return "\uF654"; }
        }
        public static string Dharmachakra
        {
            get { return "\uF655"; }
        }
        public static string EnvelopeOpenText
        {
            get { return "\uF658"; }
        }
        public static string FolderMinus
        {
            get { return "\uF65D"; }
        }
        public static string FolderPlus
        {
            get { return "\uF65E"; }
        }
        public static string FunnelDollar
        {
            get { return "\uF662"; }
        }
        public static string Gopuram
        {
            get { return "\uF664"; }
        }
        public static string Hamsa
        {
            get { return "\uF665"; }
        }
        public static string Haykal
        {
            get { return "\uF666"; }
        }
        public static string Jedi
        {
            get { return "\uF669"; }
        }
        public static string JournalWhills
        {
            get { return "\uF66A"; }
        }
        public static string Kaaba
        {
            get { return "\uF66B"; }
        }
        public static string Khanda
        {
            get { return "\uF66D"; }
        }
        public static string Landmark
        {
            get { return "\uF66F"; }
        }
        public static string MailBulk
        {
            get { return "\uF674"; }
        }
        public static string Menorah
        {
            get { return "\uF676"; }
        }
        public static string Mosque
        {
            get { return "\uF678"; }
        }
        public static string Om
        {
            get { return "\uF679"; }
        }
        public static string Pastafarianism
        {
            get { return "\uF67B"; }
        }
        /// <summary>
        /// Peace is F67C and HandPeace is F25B. They are separate glyphs, and the shared word in
        /// the name implies no shared code.
        /// </summary>
        public static string Peace
        {
            get { return "\uF67C"; }
        }
        public static string PlaceOfWorship
        {
            get { return "\uF67F"; }
        }
        /// <summary>
        /// Poll (F681) and PollH (F682) are adjacent, with the plain form first.
        /// </summary>
        public static string Poll
        {
            get { return "\uF681"; }
        }
        public static string PollH
        {
            get { return "\uF682"; }
        }
        public static string Pray
        {
            get { return "\uF683"; }
        }
        public static string PrayingHands
        {
            get { return "\uF684"; }
        }
        public static string Quran
        {
            get { return "\uF687"; }
        }
        public static string SearchDollar
        {
            get { return "\uF688"; }
        }
        public static string SearchLocation
        {
            get { return "\uF689"; }
        }
        public static string Socks
        {
            get { return "\uF696"; }
        }
        public static string SquareRootAlt
        {
            get { return "\uF698"; }
        }
        public static string StarAndCrescent
        {
            get { return "\uF699"; }
        }
        public static string StarOfDavid
        {
            get { return "\uF69A"; }
        }
        public static string Synagogue
        {
            get { return "\uF69B"; }
        }
        public static string Torah
        {
            get { return "\uF6A0"; }
        }
        public static string ToriiGate
        {
            get { return "\uF6A1"; }
        }
        public static string Vihara
        {
            get { return "\uF6A7"; }
        }
        /// <summary>
        /// VolumeMute (F6A9) lies far from the VolumeOff, VolumeDown and VolumeUp run at F026 to
        /// F028. A volume indicator with a mute state needs this property named separately next to
        /// the arithmetic for the other three.
        /// </summary>
        public static string VolumeMute
        {
            get { return "\uF6A9"; }
        }
        public static string YinYang
        {
            get { return "\uF6AD"; }
        }
        public static string BlenderPhone
        {
            get { return "\uF6B6"; }
        }
        public static string BookDead
        {
            get { return "\uF6B7"; }
        }
        public static string Campground
        {
            get { return "\uF6BB"; }
        }
        public static string Cat
        {
            get { return "\uF6BE"; }
        }
        public static string Chair
        {
            get { return "\uF6C0"; }
        }
        /// <summary>
        /// The weather glyphs are scattered: Cloud F0C2, CloudMoon F6C3, CloudSun F6C4,
        /// CloudMeatball F73B, CloudMoonRain F73C, CloudRain F73D, CloudShowersHeavy F740 and
        /// CloudSunRain F743. A weather-to-glyph map must list each name, and only a few of them
        /// are adjacent.
        /// </summary>
        public static string CloudMoon
        {
            get { return "\uF6C3"; }
        }
        public static string CloudSun
        {
            get { return "\uF6C4"; }
        }
        /// <summary>
        /// DiceD20 (F6CF) and DiceD6 (F6D1) are separate from the Dice run at F522. Their names
        /// contain digits, but those digits are part of the name and are not offsets into any run.
        /// </summary>
        public static string DiceD20
        {
            get { return "\uF6CF"; }
        }
        public static string DiceD6
        {
            get { return "\uF6D1"; }
        }
        public static string Dog
        {
            get { return "\uF6D3"; }
        }
        public static string Dragon
        {
            get { return "\uF6D5"; }
        }
        public static string DrumstickBite
        {
            get { return "\uF6D7"; }
        }
        public static string Dungeon
        {
            get { return "\uF6D9"; }
        }
        /// <summary>
        /// FileCsv (F6DD) is not part of the FilePdf run at F1C1 to F1C9. A map from file type to
        /// glyph has to add it by name.
        /// </summary>
        public static string FileCsv
        {
            get { return "\uF6DD"; }
        }
        public static string FistRaised
        {
            get { return "\uF6DE"; }
        }
        public static string Ghost
        {
            get { return "\uF6E2"; }
        }
        public static string Hammer
        {
            get { return "\uF6E3"; }
        }
        public static string Hanukiah
        {
            get { return "\uF6E6"; }
        }
        public static string HatWizard
        {
            get { return "\uF6E8"; }
        }
        public static string Hiking
        {
            get { return "\uF6EC"; }
        }
        public static string Hippo
        {
            get { return "\uF6ED"; }
        }
        public static string Horse
        {
            get { return "\uF6F0"; }
        }
        public static string HouseDamage
        {
            get { return "\uF6F1"; }
        }
        public static string Hryvnia
        {
            get { return "\uF6F2"; }
        }
        public static string Mask
        {
            get { return "\uF6FA"; }
        }
        public static string Mountain
        {
            get { return "\uF6FC"; }
        }
        public static string NetworkWired
        {
            get { return "\uF6FF"; }
        }
        public static string Otter
        {
            get { return "\uF700"; }
        }
        public static string Ring
        {
            get { return "\uF70B"; }
        }
        public static string Running
        {
            get { return "\uF70C"; }
        }
        public static string Scroll
        {
            get { return "\uF70E"; }
        }
        public static string SkullCrossbones
        {
            get { return "\uF714"; }
        }
        public static string Slash
        {
            get { return "\uF715"; }
        }
        public static string Spider
        {
            get { return "\uF717"; }
        }
        public static string ToiletPaper
        {
            get { return "\uF71E"; }
        }
        public static string Tractor
        {
            get { return "\uF722"; }
        }
        public static string UserInjured
        {
            get { return "\uF728"; }
        }
        public static string VrCardboard
        {
            get { return "\uF729"; }
        }
        public static string Wind
        {
            get { return "\uF72E"; }
        }
        public static string WineBottle
        {
            get { return "\uF72F"; }
        }
        public static string CloudMeatball
        {
            get { return "\uF73B"; }
        }
        public static string CloudMoonRain
        {
            get { return "\uF73C"; }
        }
        public static string CloudRain
        {
            get { return "\uF73D"; }
        }
        public static string CloudShowersHeavy
        {
            get { return "\uF740"; }
        }
        public static string CloudSunRain
        {
            get { return "\uF743"; }
        }
        public static string Democrat
        {
            get { return "\uF747"; }
        }
        public static string FlagUsa
        {
            get { return "\uF74D"; }
        }
        public static string Meteor
        {
            get { return "\uF753"; }
        }
        public static string PersonBooth
        {
            get { return "\uF756"; }
        }
        public static string PooStorm
        {
            get { return "\uF75A"; }
        }
        public static string Rainbow
        {
            get { return "\uF75B"; }
        }
        public static string Republican
        {
            get { return "\uF75E"; }
        }
        public static string Smog
        {
            get { return "\uF75F"; }
        }
        /// <summary>
        /// TemperatureHigh is F769 and TemperatureLow is F76B, with F76A skipped. A high or low
        /// flag maps to 0xF769 + (low ? 2 : 0).
        /// </summary>
        public static string TemperatureHigh
        {
            get { return "\uF769"; }
        }
        public static string TemperatureLow
        {
            get { return "\uF76B"; }
        }
        public static string VoteYea
        {
            get { return "\uF772"; }
        }
        public static string Water
        {
            get { return "\uF773"; }
        }
        public static string Baby
        {
            get { return "\uF77C"; }
        }
        public static string BabyCarriage
        {
            get { return "\uF77D"; }
        }
        public static string Biohazard
        {
            get { return "\uF780"; }
        }
        public static string Blog
        {
            get { return "\uF781"; }
        }
        public static string CalendarDay
        {
            get { return "\uF783"; }
        }
        public static string CalendarWeek
        {
            get { return "\uF784"; }
        }
        public static string CandyCane
        {
            get { return "\uF786"; }
        }
        public static string Carrot
        {
            get { return "\uF787"; }
        }
        public static string CashRegister
        {
            get { return "\uF788"; }
        }
        public static string CompressArrowsAlt
        {
            get { return "\uF78C"; }
        }
        public static string Dumpster
        {
            get { return "\uF793"; }
        }
        public static string DumpsterFire
        {
            get { return "\uF794"; }
        }
        public static string Ethernet
        {
            get { return "\uF796"; }
        }
        public static string Gifts
        {
            get { return "\uF79C"; }
        }
        public static string GlassCheers
        {
            get { return "\uF79F"; }
        }
        public static string GlassWhiskey
        {
            get { return "\uF7A0"; }
        }
        public static string GlobeEurope
        {
            get { return "\uF7A2"; }
        }
        /// <summary>
        /// GripLines (F7A4) and GripLinesVertical (F7A5) are one adjacent pair. GripHorizontal
        /// (F58D) and GripVertical (F58E) are another, far lower pair. In both pairs the vertical
        /// form is one above.
        /// </summary>
        public static string GripLines
        {
            get { return "\uF7A4"; }
        }
        public static string GripLinesVertical
        {
            get { return "\uF7A5"; }
        }
        public static string Guitar
        {
            get { return "\uF7A6"; }
        }
        public static string HeartBroken
        {
            get { return "\uF7A9"; }
        }
        public static string HollyBerry
        {
            get { return "\uF7AA"; }
        }
        public static string HorseHead
        {
            get { return "\uF7AB"; }
        }
        public static string Icicles
        {
            get { return "\uF7AD"; }
        }
        public static string Igloo
        {
            get { return "\uF7AE"; }
        }
        public static string Mitten
        {
            get { return "\uF7B5"; }
        }
        public static string MugHot
        {
            get { return "\uF7B6"; }
        }
        /// <summary>
        /// Radiation (F7B9) and RadiationAlt (F7BA) are adjacent, unlike most Name and NameAlt
        /// pairs in this table.
        /// </summary>
        public static string Radiation
        {
            get { return "\uF7B9"; }
        }
        public static string RadiationAlt
        {
            get { return "\uF7BA"; }
        }
        public static string Restroom
        {
            get { return "\uF7BD"; }
        }
        public static string Satellite
        {
            get { return "\uF7BF"; }
        }
        public static string SatelliteDish
        {
            get { return "\uF7C0"; }
        }
        /// <summary>
        /// SdCard is F7C2 and SimCard is F7C4, with F7C3 skipped.
        /// </summary>
        public static string SdCard
        {
            get { return "\uF7C2"; }
        }
        public static string SimCard
        {
            get { return "\uF7C4"; }
        }
        public static string Skating
        {
            get { return "\uF7C5"; }
        }
        public static string Skiing
        {
            get { return "\uF7C9"; }
        }
        public static string SkiingNordic
        {
            get { return "\uF7CA"; }
        }
        public static string Sleigh
        {
            get { return "\uF7CC"; }
        }
        public static string Sms
        {
            get { return "\uF7CD"; }
        }
        public static string Snowboarding
        {
            get { return "\uF7CE"; }
        }
        public static string Snowman
        {
            get { return "\uF7D0"; }
        }
        public static string Snowplow
        {
            get { return "\uF7D2"; }
        }
        public static string Tenge
        {
            get { return "\uF7D7"; }
        }
        public static string Toilet
        {
            get { return "\uF7D8"; }
        }
        public static string Tools
        {
            get { return "\uF7D9"; }
        }
        public static string Tram
        {
            get { return "\uF7DA"; }
        }
        /// <summary>
        /// FireAlt is F7E4, while Fire is F06D and FireExtinguisher is F134. The three share a word
        /// in their names but no code range.
        /// </summary>
        public static string FireAlt
        {
            get { return "\uF7E4"; }
        }
        public static string Bacon
        {
            get { return "\uF7E5"; }
        }
        public static string BookMedical
        {
            get { return "\uF7E6"; }
        }
        public static string BreadSlice
        {
            get { return "\uF7EC"; }
        }
        public static string Cheese
        {
            get { return "\uF7EF"; }
        }
        public static string ClinicMedical
        {
            get { return "\uF7F2"; }
        }
        public static string CommentMedical
        {
            get { return "\uF7F5"; }
        }
        public static string Crutch
        {
            get { return "\uF7F7"; }
        }
        public static string Egg
        {
            get { return "\uF7FB"; }
        }
        public static string Hamburger
        {
            get { return "\uF805"; }
        }
        public static string HandMiddleFinger
        {
            get { return "\uF806"; }
        }
        public static string HardHat
        {
            get { return "\uF807"; }
        }
        public static string Hotdog
        {
            get { return "\uF80F"; }
        }
        public static string IceCream
        {
            get { return "\uF810"; }
        }
        public static string LaptopMedical
        {
            get { return "\uF812"; }
        }
        public static string Pager
        {
            get { return "\uF815"; }
        }
        public static string PepperHot
        {
            get { return "\uF816"; }
        }
        public static string PizzaSlice
        {
            get { return "\uF818"; }
        }
        /// <summary>
        /// TrashRestore (F829) and TrashRestoreAlt (F82A) are adjacent, while Trash (F1F8) and
        /// TrashAlt (F2ED) are not. Adjacency of an Alt pair has to be checked for each pair.
        /// </summary>
        public static string TrashRestore
        {
            get { return "\uF829"; }
        }
        public static string TrashRestoreAlt
        {
            get { return "\uF82A"; }
        }
        public static string UserNurse
        {
            get { return "\uF82F"; }
        }
        public static string WaveSquare
        {
            // This is the highest code in the table. New entries above it should keep the
            // ascending order and stay within the Private Use Area, or the font will have no glyph
            // for them.
            get { return "\uF83E"; }
        }
    }
}
}
