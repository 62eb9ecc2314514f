namespace evveVan.Engine {

    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Options controlling how indexes behave when they are updated and/or when searches are run
    /// </summary>
    [Flags]
    public enum IndexingFlags
    {
        /// <summary>
        /// If CreateIndex is called with this option, and an index already exists at the specified location, the old index will be replaced without any warnings.  Otherwise an error will be reported.
        /// </summary>
        dtsAlwaysAdd = 0x00000001,

        /// <summary>
        /// This setting forces an indexing job to check the free disk space before adding a new file to the index to make sure the disk used for the index is not full.
        /// </summary>
        dtsCheckDiskSpace = 0x00000002,

        /// <summary>
        /// When using CreateIndex or Configuration.SetIndexingFlags, this if the setting that makes the index case-sensitive.
        /// </summary>
        dtsIndexCreateCaseSensitive = 0x00000004,

        /// <summary>
        /// When using CreateIndex or Configuration.SetIndexingFlags, this if the setting that makes the index accent-sensitive.
        /// </summary>
        dtsIndexCreateAccentSensitive = 0x00000008,

        /// <summary>
        /// When using CreateIndex or Configuration.SetIndexingFlags, this setting causes file references in the index to be relative to the dataPath property of the index.
        /// </summary>
        dtsIndexCreateRelativePaths = 0x00000010,

        /// <summary>
        /// Every member of IndexingFlags is a single bit, so options combine with | and are tested
        /// with &amp;. A new member that reuses a bit could not be told apart from the older one.
        /// </summary>
        dtsIndexResumeUpdate = 0x00000020,

        /// <summary>
        /// This setting can be used when indexing directly from a SQL database (or the like) to cause the text of the database records to be added to the index
        /// database; this enables the options described for :ref:`FilteredCachedText` to be used for SQL database records.
        /// </summary>
        dtsIndexCacheText = 0x00000040,

        /// <summary>
        /// This setting causes the content of the original file to be stored in the cached document and to be returned by :ref:`GetCachedDocument` to allow
        /// for full-document search results when the original file is not available for reference.  This only applies to data index jobs; for file
        /// system index jobs, the file system will already be open.
        /// </summary>
        dtsIndexCacheOriginalFile = 0x00000080,

        /// <summary>
        /// This setting causes the newly created index to be in evveVan Engine for Win&amp;Linux v6.x compatible format, so it can be searched by
        /// older software.
        /// </summary>
        dtsIndexCreateVersion6 = 0x00000100,

        dtsIndexCacheTextWithoutFields = 0x00000200,

        /// <summary>
        /// Equivalent to the dtsAlwaysAdd setting, except that it preserves the document ID for any files that have already been indexed.  This minimizes
        /// disruption to an application when rebuilding an index that contains pre-existing documents.  Deleted documents are not automatically filled in.
        /// </summary>
        dtsIndexKeepExistingDocIds = 0x00000400,

        /// <summary>
        /// This flag indexes the values of :ref:`enumerable`-type fields as tokenized values.  Normally, :ref:`enumerable` field will be indexed as-is,
        /// without going through tokenization or any of the options that control that tokenization(e.g. case-insensitivity, accent-insensitivity,
        /// date tokenization, numeric value skipping, etc.).
        /// </summary>
        dtsIndexTokenizeEnumerableFields = 0x00000800,

        /// <summary>
        /// This flag makes :ref:`enumerable`-type index fields case-insensitive when searching.  Note that they are always case-sensitive when listing.
        /// </summary>
        dtsIndexLowerCaseEnumerableFields = 0x00001000,

        /// <summary>
        /// with SQL databases (or another kind of index that supports named fields), this setting turns on automatic enumerable-type indexing, as if all fields
        /// where listed in the EnumerableFields property.  Fields set as enumerable must be `value
        /// <../SearchGuide/g_unicode_charsets_and_collation_support.htm#g_unicode_charsets_and_collation_support_id_FieldAliasesAndEnumer>`__ type fields.
        /// </summary>
        dtsIndexEnableAutoEnumerableFields = 0x00002000,

        /// <summary>
        /// The CreateIndex method can set a setting, which cannot be altered thereafter, that is case-insensitive and accent-insensitive but which indexes
        /// and stores two variants of each word:  a base version, and an accent-sensitive version of the word:  
        /// So if the name "Zoé" is in a document, the index will record the base version "zoe", which will match a search for "zoe" but not "ZOÉ", and the
        /// version "zoé", which will match a search for "ZOÉ"
        /// </summary>
        dtsIndexCreateOptionalAccentSensitive = 0x00004000,

        /// <summary>
        /// This setting causes an index update to preserve any settings that have been explicitly set for the index.
        /// </summary>
        dtsIndexCreatePreserveExistingSettings = 0x00008000,

        dtsIndexMultithread = 0x00010000,

        /// <summary>
        /// Bits 0x00020000 and 0x00040000 have no name here, so ToString on a value holding either
        /// prints the raw number instead of names.
        /// </summary>
        dtsIndexSkipSymbolicLinks = 0x00080000,
    }

    /// <summary>
    /// The options for the <b>ListIndex</b> methods indicate whether to list words, filenames and/or fields, and whether or not to include the count of the
    /// number of documents a word, file or field appears in.  The returned list will be sorted according to the options for the index; if the index is
    /// case-insensitive, the list will be also be case-insensitive.
    /// </summary>
    [Flags]
    public enum ListIndexFlags
    {
        /// <summary>
        /// Words, files and fields are separate bits, so one listing request can select any
        /// combination of the three.
        /// </summary>
        dtsListIndexWords = 0x00000001,
        dtsListIndexFiles = 0x00000002,
        dtsListIndexFields = 0x00000004,

        /// <summary>
        /// Includes the number of times that a word (or filename) appears in the entire index.  Note that although a word may appear multiple times in a
        /// document, the same word will only appear once in the list.
        /// </summary>
        dtsListIndexIncludeCount = 0x00000008,

        /// <summary>
        /// Returns the list into a byte array, preceded by a 4-byte length byte rather than writing the list to a file.
        /// </summary>
        dtsListIndexReturnString = 0x00000010,

        dtsListIndexIncludeField = 0x00000100,
        dtsListTabDelimit = 0x00000200,
        dtsListIndexIncludeDocId = 0x00000400,

        /// <summary>
        /// Includes the number of files that a word (or filename) appears in, rather than how many times it appears in the entire index.
        /// </summary>
        dtsListIndexIncludeDocCount = 0x00000800,
        dtsListIndexIncludeDocInfoAsXml = 0x00001000,
        dtsListIndexSkipNoiseWords = 0x00002000,

        /// <summary>
        /// Returns the actual values of named fields that have been indexed.  By default, listing a named field value will quote the values if they contain
        /// spaces, quotes, or the like.  The ProprietaryUseOnly.ListIndexQuoteValues parameter can be used to change this behavior.
        /// </summary>
        dtsListIndexFieldValues = 0x00004000,
        /// <summary>
        /// The reserved values take bits 0x10000000 through 0x40000000, and new listing options
        /// must stay clear of them. 0x80000000 cannot be added at all, since it exceeds the int
        /// range this enum is based on.
        /// </summary>
        dtsListIndexReserved3 = 0x10000000,
        dtsListIndexReserved2 = 0x20000000,
        dtsListIndexReserved1 = 0x40000000,
    }

    /// <summary>
    /// The options for the Report methods cause the reports to be produced in different ways.
    /// </summary>
    [Flags]
    public enum ReportFlags
    { // 0x00000001 and 0x00000002 are exclusive
        /// <summary>
        /// Includes all paragraphs in the report if they contain all terms. Paragraph breaks are recognized by
        /// before-hit markers that start on new lines and by HTML paragraph and list markers such as &lt;p&gt; and &lt;li&gt;
        /// </summary>
        dtsReportByParagraph = 0x00000001,

        /// <summary>
        /// Reports by word whenever proximity is specified (otherwise, contiguous words operations will report on the whole paragraph even if proximity is specified).
        /// Also, as with all reports, an index or cache must be used otherwise reports will only include matching words and will not include entire paragraphs.
        /// Reading text from the data file requires the search to be run with the IncludeFilenames flag and with the index loaded in memory by setting the Index1,
        /// Index2 etc. properties prior to the search.
        /// </summary>
        dtsReportByWord = 0x00000002,

        dtsReportIncludeAll = 0x00000004,

        /// <summary>
        /// Returns the entire file.  This is especially useful for XML and similar data files when you want to return the raw file without indentation or line
        /// breaking.
        /// </summary>
        dtsReportWholeFile = 0x00000008,

        /// <summary>
        /// dtsReportByWordExact is a separate bit and is not part of the exclusive pair at 0x1 and
        /// 0x2 noted above.
        /// </summary>
        dtsReportByWordExact = 0x00000010,

        /// <summary>
        /// Causes the report service to retrieve any cached text that is stored in combination with the index.
        /// Cached text must be stored in the index at the time the index is created; see :ref:`retrieving-cache` for more information
        /// </summary>
        dtsReportGetFromCache = 0x00000020,

        /// <summary>
        /// Stores report text for display in highlighted full-document results.  Report text must be stored in the Results List._
        /// </summary>
        dtsReportStoreInResults = 0x00000040,

        dtsReportLimitContiguousContext = 0x00000080,

        /// <summary>
        /// Includes the first 200-300 characters of the document regardless of search hits.
        /// </summary>
        dtsReportIncludeFileStart = 0x00000100,
    }

    /// <summary>
    /// See <see cref="Client" /> and <see cref="Configuration" /> for more about the flags.
    /// </summary>
    [Flags]
    public enum OtherFlags
    {
        /// <summary>
        /// This setting cause configuration files to be saved in JSON format instead of XML format.
        /// </summary>
        dtsFlagUseJsonConfigFiles = 0x00000080,

        // reserved
        dtsFlagReserved = 0x40000000,
    }

    /// <summary>
    /// SearchFlags is not strictly one bit per name. dtsSearchAllSynonyms is a mask and two names
    /// share 0x00000100, so HasFlag and ToString need the care noted at those members.
    /// </summary>
    [Flags]
    public enum SearchFlags
    {
        /// <summary>
        /// Uses "fuzzy" searching (by edit distance).
        /// </summary>
        dtsSearchFuzzy = 0x00000001,

        dtsSearchPhonic = 0x00000002,

        dtsSearchStemming = 0x00000004,

        dtsSearchNatural = 0x00000008,

        /// <summary>
        /// dtsSearchAllSynonyms covers exactly the four bits from dtsSearchSynonyms through
        /// dtsSearchWordNetRelated. A new synonym source is not included in it unless the mask is
        /// changed.
        /// </summary>
        dtsSearchSynonyms = 0x00000010,

        dtsSearchUserSynonyms = 0x00000020,

        dtsSearchWordNetSynonyms = 0x00000040,

        dtsSearchWordNetRelated = 0x00000080,

        /// <summary>
        /// This is the mask of the four synonym bits: 0x10 | 0x20 | 0x40 | 0x80 = 0xF0.
        /// HasFlag(dtsSearchAllSynonyms) is true only when all four are set; test for any one of
        /// them with (flags &amp; dtsSearchAllSynonyms) != 0.
        /// </summary>
        dtsSearchAllSynonyms = 0x000000F0,

        dtsSearchWantHitsByWord = 0x00000100,

        /// <summary>
        /// Same value as dtsSearchWantHitsByWord, so the two cannot be told apart once set.
        /// ToString prints one name for both, and testing either one also matches the other.
        /// </summary>
        dtsWlbListFields = 0x00000100,

        dtsSearchWantHitsArray = 0x00000800,

        dtsSearchDelayDocInfo = 0x00001000,

        /// <summary>
        /// At 0x2000 this lies outside the 0xF0 mask, so dtsSearchAllSynonyms does not include it.
        /// </summary>
        dtsSearchExternalSynonyms = 0x00002000,

        /// <summary>
        /// Tells the search engine to interpret the search text as a regular expression.  Search options and field selections apply only to literal text and
        /// not to the regular expresions.
        /// </summary>
        dtsSearchRegularExpression = 0x00004000,

        dtsSearchWantHitDetails = 0x00008000,

        dtsSearchAutoTermWeight = 0x00010000,

        dtsSearchTypeAllWords = 0x00020000,

        dtsSearchTypeAnyWords = 0x00040000,

        dtsSearchSelectMostRecent = 0x00080000,

        dtsSearchPositionalScoring = 0x00100000,

        /// <summary>
        /// This option causes the current :ref:`language analyzer <Stopwords-and-Stemming>` to be applied to the search request. This allows you to
        /// index with Language Analyzer A and Search with Language Analyzer B.
        /// </summary>
        dtsSearchApplyLanguageAnalyzer = 0x00200000,

        /// <summary>
        /// This option applies the synonyms from the current language analyzer to the search request. Note that the language analyzer's
        /// stemming, case, accent and misspelling sensitive options as well as any other ad-hoc synonym options will be applied as well.*
        /// </summary>
        dtsSearchLanguageAnalyzerSynonyms = 0x00400000,

        dtsSearchFastSearchFilterOnly = 0x00800000,

        /// <summary>
        /// dtsSearchWantHitsByWordOrdinals is its own bit, distinct from the shared 0x00000100 of
        /// dtsSearchWantHitsByWord.
        /// </summary>
        dtsSearchWantHitsByWordOrdinals = 0x01000000,

        dtsSearchRequireAccents = 0x02000000,

        dtsSearchReserved3 = 0x04000000,

        dtsSearchHyphenSignificant = 0x08000000,

        dtsSearchWantHitDetailsSynonymOf = 0x10000000,
    }

    /// <summary>
    /// Direction is carried by one bit only. dtsSortDescending and dtsSortUndefined are both 0, so
    /// HasFlag on either is always true; test for descending as (flags &amp; dtsSortAscending) ==
    /// 0. For example, dtsSortByDate alone is 0x08 and sorts descending, while dtsSortByDate |
    /// dtsSortAscending is 0x0A.
    /// </summary>
    [Flags]
    public enum SortFlags
    {
        /// <summary>
        /// Undefined sort type (default: sort by relevance, descending).
        /// </summary>
        dtsSortUndefined = 0x00000000,

        /// <summary>
        /// Job should not be sorted.
        /// </summary>
        dtsSortNone = 0x00000001,

        /// <summary>
        /// File, Time, Hits, Size, Location, Title, and Type can be sorted in ascending order. Type is defined by the HitCollection.ItemType field.
        /// Location is the ordinal position of a file when indexing a database: 1 for the first records, 2 for the second, and so on. Title is
        /// the title of an HTML or PDF document.
        /// </summary>
        dtsSortAscending = 0x00000002,

        /// <summary>
        /// File, Time, Hits, Size, Location, Title, and Type can be sorted in descending order. Type is defined by the HitCollection.ItemType
        /// field. Location is the ordinal position of a file when indexing a database: 1 for the first records, 2 for the second, and so on.
        /// Title is the title of an HTML or PDF document.
        /// </summary>
        dtsSortDescending = 0x00000000,

        /// <summary>
        /// Files will be sorted by name. To sort hit collections only, use in combination with dtsSortAscending or dtsSortDescending
        /// </summary>
        dtsSortByName = 0x00000004,

        /// <summary>
        /// Files will be sorted by last modification date. To sort hit collections only, use in combination with dtsSortAscending or
        /// dtsSortDescending
        /// </summary>
        dtsSortByDate = 0x00000008,

        /// <summary>
        /// Hits will be sorted according to number of hits in each file.
        /// </summary>
        dtsSortByHits = 0x00000010,

        /// <summary>
        /// Hits will be sorted according to size of each file. To sort hit collections only, use in combination with dtsSortAscending or dtsSortDescending
        /// </summary>
        dtsSortBySize = 0x00000020,

        /// <summary>
        /// dtsSortByField and dtsSortByUserField are both 0x40 and so name the same request;
        /// ToString returns only one of the two names.
        /// </summary>
        dtsSortByField = 0x00000040,

        /// <summary>
        /// Job should be sorted by user field
        /// </summary>
        dtsSortByUserField = 0x00000040,

        /// <summary>
        /// Job should be sorted by file's index number
        /// </summary>
        dtsSortByIndex = 0x00000080,

        /// <summary>
        /// Hits will be sorted according to hit type. To sort hit collections only, use in combination with dtsSortAscending or dtsSortDescending
        /// </summary>
        dtsSortByType = 0x00000100,

        /// <summary>
        /// Hits will be sorted according to the contents of the document title field of HTML or PDF documents
        /// </summary>
        dtsSortByTitle = 0x00000200,

        /// <summary>
        /// Hits will be sorted according to file location
        /// </summary>
        dtsSortByLocation = 0x00000400,

        /// <summary>
        /// Hits will be sorted according to the time stamp.
        /// </summary>
        dtsSortByTime = 0x00000800,

        dtsSortBySortKey = 0x00001000,
        /// <summary>
        /// From here the bits jump to 0x00010000. 0x00002000 through 0x00008000 have no name, so
        /// ToString on a value containing them prints the raw number.
        /// </summary>
        dtsSortCaseInsensitive = 0x00010000,
        dtsSortNumeric = 0x00020000,
        dtsSortPdfUseTitleAsName = 0x00040000,
        dtsSortHtmlUseTitleAsName = 0x00080000,
        dtsSortFloatNumeric = 0x00100000,
        dtsSortCleanText = 0x00200000,
        /// <summary>
        /// dtsSortByHitCount is a different bit from dtsSortByHits (0x10), so one does not imply
        /// the other.
        /// </summary>
        dtsSortByHitCount = 0x00400000,
        dtsSortByRelevanceScore = 0x00800000,
        dtsSortByFullName = 0x01000000,
        dtsSortByWord = 0x02000000,
        dtsSortByDocCount = 0x04000000,
    }

    /// <summary>
    /// The bits 0x40, 0x80, 0x400, 0x10000 and 0x20000 have no member here, so values with those
    /// bits set carry no name.
    /// </summary>
    [Flags]
    public enum TextFlags
    {
        dtsoTfSkipNumericValues = 0x00000001,
        dtsoTfSkipXFirstAndLast = 0x00000002,
        dtsoTfRecognizeDates = 0x00000004,
        /// <summary>
        /// The DMY and YMD presumptions are separate bits. Nothing in the type prevents both being
        /// set, or either being set without dtsoTfRecognizeDates.
        /// </summary>
        dtsoTfRecognizeDatesPresumeDMY = 0x00000008,
        dtsoTfRecognizeDatesPresumeYMD = 0x00000010,
        dtsoTfAutoBreakCJK = 0x00000020,
        dtsoTfXmlAsText = 0x00000100,
        dtsoTfDatabasesAsText = 0x00000200,
        dtsoTfHideRevisions = 0x00000800,
        dtsoTfHtmlSkipNav = 0x00001000,
        dtsoTfHtmlIgnoreNoIndex = 0x00002000,
        dtsoTfUseEmailDateAsFileDate = 0x00004000,
        dtsoTfUseIcu = 0x00008000,
        dtsoTfMimeFollowContentDispositionForText = 0x00040000,
    }

    /// <summary>
    /// Which fields to include for various documents with their own specific system of fields.
    /// </summary>
    [Flags]
    public enum FieldFlags
    {
        /// <summary>
        /// This flag skips the automatic creation of a filename, path, and compound field at the beginning of each indexed document.
        /// </summary>
        dtsoFfSkipFilenameField = 0x00000001,

        /// <summary>
        /// This setting suppresses indexing of standard Office property fields and the first part of an HTML document's flat-text content into the fields
        /// ``results.field1``..``results.field5``.
        /// </summary>
        dtsoFfSkipDocumentProperties = 0x00000002,

        /// <summary>
        /// This setting indexes the content of HTML links (``href``) into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=&lt;Fields_selector&gt;` is specified.  ``results.htmlalso`` by default is one of the fields included when
        ///``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowLinks = 0x00000004,

        /// <summary>
        /// This setting indexes the content of HTML image parameters (``Src``) into the ``results.htmlalso`` field, which can then be selected
        /// for searching when :ref:`FieldsSelector=`  is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowImgSrc = 0x00000008,

        /// <summary>
        /// This setting indexes text from HTML comments into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=` is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowComments = 0x00000010,

        /// <summary>
        /// This setting indexes text from HTML ``&lt;SCRIPT&gt;`` blocks into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=` is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowScripts = 0x00000020,

        /// <summary>
        /// This setting indexes text from ``&lt;STYLE&gt;`` blocks into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=` is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowStylesheets = 0x00000040,

        /// <summary>
        /// This setting indexes text from ``&lt;META&gt;`` blocks into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=` is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowMetatags = 0x00000080,

        /// <summary>
        /// This setting indexes text from ``&lt;NOFRAMES&gt;`` blocks into the ``results.htmlalso`` field, which can then be selected for searching
        /// when :ref:`FieldsSelector=` is specified.  ``results.htmlalso`` by default is one of the fields included when
        /// ``FieldsSelector=results.anyfield`` is specified.
        /// </summary>
        dtsoFfHtmlShowNoframesContent = 0x00000100,
        /// <summary>
        /// This is a composite of the seven HTML show-content bits: 0x04 | 0x08 | 0x10 | 0x20 |
        /// 0x40 | 0x80 | 0x100 = 0x1FC. These are links, image sources, comments, scripts,
        /// stylesheets, meta tags and noframes content. It adds no bit of its own, and HasFlag on
        /// it is true only when all seven are set.
        /// </summary>
        dtsoFfHtmlShowHiddenContent = 0x000001FC,

        /// <summary>
        /// When indexing HTML documents as fields, this setting skips the normal ``results.field1`` .. ``results.fieldN`` fields based on
        /// headers within the text of the document and only indexes the specified fields ``results.title``, ``results.field1`` ..
        /// ``results.fieldN`` as specified by :ref:`HtmlFields=`.
        /// </summary>
        dtsoFfHtmlNoHeaderFields = 0x00000200,

        /// <summary>
        /// This setting skips indexing of content that is hidden in Microsoft Office documents.
        /// </summary>
        dtsoFfOfficeSkipHiddenContent = 0x00000400,

        /// <summary>
        /// When indexing `XML documents as fields &lt;Text_Filtering_Options_for_HTML_XML_PDF_and_Database_&gt;`__, this setting causes the names of
        /// the fields to be omitted from the search request syntax.
        /// </summary>
        dtsoFfXmlHideFieldNames = 0x00000800,

        /// <summary>
        /// When this setting is passed :ref:`AddIndexResultsField` to create fields for file properties, it causes those properties to be included with
        /// the ``result.ntfsproperties`` field in the resulting index.
        /// </summary>
        dtsoFfShowNtfsProperties = 0x00001000,

        /// <summary>
        /// This setting indexes only the element values of the XML document and not the element attributes.  For example, given an XML document like
        /// <pre>
        /// &lt;xml&gt;&lt;tags attr1="abc"&gt;def&lt;/tags&gt;&lt;xml&gt;
        /// </pre>
        /// the setting will only index the word ``def`` and will not index the words ``abc``, ``attr1`` and ``tags``.
        /// </summary>
        dtsoFfXmlSkipAttributes = 0x00002000,

        /// <summary>
        /// Skips indexing the full path for files as part of the summary fields that are indexed with documents
        /// </summary>
        dtsoFfSkipFilenameFieldPath = 0x00004000,

        dtsoFfPdfSkipAttachments = 0x00008000,

        dtsoFfHtmlSkipInputValues = 0x00010000,
        dtsoFfHtmlSkipImageAlt = 0x00020000,
        dtsoFfIncludeFileTypeField = 0x00040000,
        dtsoFfIncludeFileTypeIdField = 0x00080000,
        dtsoFfSkipDataSourceFields = 0x00100000,
        dtsoFfSkipEmailHeaders = 0x00200000,
        dtsoFfIndexArchiveFileLists = 0x00400000,
        dtsoFfIncludeDocumentPropertiesCaption = 0x00800000,

        /// <summary>
        /// This setting includes the property names and values of common image formats including the ``ImageDescription`` property of TIFF and EXIF documents.
        /// </summary>
        dtsoFfShowImageProperties = 0x01000000,
        dtsoFfSkipEmailProperties = 0x02000000,

        /// <summary>
        /// Includes the locations of PDF hyperlinks in the ``results.pdflinks`` field of each document so that they can be selected for searching.
        /// </summary>
        dtsoFfPdfShowLinks = 0x04000000,

        /// <summary>
        /// Generates an MD5 hash of the documents in the index and store it in the ``results.md5hash`` field.  Using the :ref:`StoredFieldsFilter` job
        /// option you can then include this field for storage and retrieval when the job results are written to an output file.
        /// </summary>
        dtsoFfGenerateMd5Hash = 0x08000000,

        dtsoFfGenerateSha256Hash = 0x10000000,

        dtsoFfHtmlIndexHeadersAsFields = 0x20000000,

        /// <summary>
        /// Every bit from 0x1 to 0x40000000 is now taken. 0x80000000 would not compile in this
        /// int-based enum without an unchecked cast, so there is no room for another single-bit
        /// member.
        /// </summary>
        dtsoFfNormalizeEmailAddresses = 0x40000000,
    }

    [Flags]
    public enum UnicodeFilterFlags
    {
        dtsoUfExtractAsHtml = 0x00000001,
        dtsoUfOverlapBlocks = 0x00000002,
        dtsoUfAutoWordBreakByLength = 0x00000004,
        dtsoUfAutoWordBreakByCase = 0x00000008,
        dtsoUfAutoWordBreakOnDigit = 0x00000010,
        dtsoUfAutoWordBreakOverlapWords = 0x00000020,
        /// <summary>
        /// dtsoUfFilterFailedDocs and dtsoUfFilterAllDocs are separate bits; setting one does not
        /// set the other.
        /// </summary>
        dtsoUfFilterFailedDocs = 0x00000040,
        dtsoUfFilterAllDocs = 0x00000080,
    }

    /// <summary>
    /// fiDocumentOK is 0, so HasFlag(fiDocumentOK) is always true; check for a clean document with
    /// value == fiDocumentOK. The other members are single bits that can appear together; for
    /// example, 0x0024 is fiContainer | fiPartiallyEncrypted.
    /// </summary>
    [Flags]
    public enum FileInfoFlags
    {
        /// <summary>
        /// => document is ok [ format detected ]
        /// </summary>
        fiDocumentOK = 0x0000,

        /// <summary>
        /// Document is encrypted, cannot be indexed
        /// </summary>
        fiEncrypted = 0x0001,
        fiEmpty = 0x0002,
        fiContainer = 0x0004,
        fiBinary = 0x0008,
        fiCorrupt = 0x0010,
        fiPartiallyEncrypted = 0x0020,
        fiPartiallyCorrupt = 0x0040,
        fiOutOfMemory = 0x0080,
        fiOpenFailed = 0x0100,
        fiFilteredBinary = 0x0200,
        fiImageOnly = 0x0400,
    }

    /// <summary>
    /// Zero means the default case- and accent-insensitive matching described below. Case and
    /// accent sensitivity are separate bits and can be set independently.
    /// </summary>
    [Flags]
    public enum UnindexedSearchFlags
    {
        /// <summary>
        /// By default the evveVan Library performs case-insensitive and accent-insensitive searching. Match words exactly, case and accents, using this option.
        /// </summary>
        dtsUSearchCaseSensitive = 0x0000001,

        /// <summary>
        /// When used in combination with <see cref="Client.FileScan" />, this causes binary files not to be searched unless they are one of
        /// the known Office document types from which text can usually be extracted.  Binary file types include QuickTime, MP3, MP4, JPG, TIFF, GIF, PNG,
        /// and all other file types whose internal file structure contains many encoded binary values.  Suppressing the scanning of those types of files
        /// can make searches much faster since scanning a compressed or formatted binary value does not produce any useful results.  On the other
        /// hand, scanning Microsoft Office files is generally a good idea since they have an internal structure that makes it possible to extract
        /// the text they contain even without filtering the files first through the evveVan Engine, and without possessing a copy of Office.
        /// </summary>
        dtsUSearchSkipBinaryFiles = 0x0000002,

        /// <summary>
        /// By default the evveVan search engine performs accent-insensitive searching.  This option searches instead for words that exactly match the text
        /// you are searching for.
        /// </summary>
        dtsUSearchAccentSensitive = 0x0000004,
    }

    /// <summary>
    /// Zero means neither option: no field-value cache and no empty entry at the top of the list.
    /// </summary>
    [Flags]
    public enum WordListBuilderFlags
    {
        /// <summary>
        /// Adds the ability to include individual :ref:`enumerable&lt;Enumerable_and_Non_Enumerable_Fields&gt;` field
        /// values in the word list.  See :ref:`Using_Enumerable_Field_Values_in_Word_Lists` for more information.
        /// </summary>
        dtsWordListEnableFieldValuesCache = 0x00000001,

        /// <summary>
        /// For compatibility with evveVan Engine 7.2601 and earlier:  This setting causes the word list to include an empty string at the start of the word list for
        /// the no-filtering setting.  When using this setting, always add your words using the
        /// :ref:`AddWordToWordList + Word List Ordinal Index Field &lt;AddWordToWordList_and_Word_List_Ordinal_Index_Field&gt;` method.
        /// </summary>
        dtsWordListPadTopOfList = 0x00000002,
    }

    /// <summary>
    /// This is not a [Flags] enum. Values start at 1, so default(HyphenSettings) is 0 and matches
    /// no named setting, and dtsoHyphenAll is its own value rather than a combination of the other
    /// three.
    /// </summary>
    public enum HyphenSettings
    {
        dtsoHyphenAsIgnore = 1,
        dtsoHyphenAsHyphen = 2,
        dtsoHyphenAsSpace = 3,
        dtsoHyphenAll = 4,
    }

    /// <summary>
    /// icuNotLoaded is 0, so a zero-initialised status reads as not loaded.
    /// </summary>
    public enum IcuStatusCode
    {
        icuNotLoaded = 0,
        icuLoadedOK = 1,
        icuConfigXmlNotFound = 2,
        icuLibraryNotFound = 3,
        icuDataFolderError = 4,
        icuInterfaceNotFound = 5,
        icuInitError = 6,
        icuLinked = 7,
    }

    /// <summary>
    /// Sequential layout with Pack = 8 must match the native structure field for field. version is
    /// marshalled inline as exactly four bytes, not as a pointer to an array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dtsIcuStatus
    {
        public int structSize;
        public int icuOK;
        public int statusCode;
        public int icuInitErrorCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.I1)]
        public byte[] version;
    }

    /// <summary>
    /// Codes are grouped in numeric ranges bounded by the First and Last markers: status from 1000,
    /// search 2000 to 2999, index 3000 to 3999. The merge-job and verify progress codes, 4000 and
    /// 4001, lie outside the index range, so a range test against
    /// dtsnFirstIndexStatusMessage..dtsnLastIndexStatusMessage does not catch them.
    /// </summary>
    public enum MessageCode
    {
        dtsnMessageCodeZero = 0,
        dtsnFirstStatusMessage = 1000,
        /// <summary>
        /// No member has the value 1002; casting 1002 to MessageCode gives an unnamed value, not an
        /// error.
        /// </summary>
        dtsnCheckForAbort = 1001,
        dtsnJobClose = 1003,
        dtsnConvertPercentDone = 1004,
        dtsnFirstSearchStatusMessage = 2000,
        dtsnSearchBegin = 2001,
        dtsnSearchDone = 2002,
        dtsnSearchWhere = 2003,
        dtsnSearchFound = 2004,
        dtsnSearchUpdateTime = 2005,
        dtsnSearchFileEncrypted = 2006,
        dtsnSearchFileCorrupt = 2007,
        dtsnSearchFileDone = 2008,
        dtsnLastSearchStatusMessage = 2999,
        dtsnFirstIndexStatusMessage = 3000,
        dtsnIndexBegin = 3001,
        dtsnIndexDone = 3002,
        dtsnIndexCreate = 3003,
        dtsnIndexCheckingFiles = 3004,
        dtsnIndexToAddUpdate = 3005,
        dtsnIndexAdded = 3006,
        dtsnIndexStartingFile = 3007,
        dtsnIndexFileProgress = 3008,
        dtsnIndexFileDone = 3009,
        dtsnIndexFileOpenFail = 3010,
        dtsnIndexFileBinary = 3011,
        dtsnIndexMergeProgress = 3012,
        dtsnIndexCompressProgress = 3013,
        dtsnIndexFileEncrypted = 3014,
        dtsnIndexStoringWords = 3015,
        dtsnIndexStartingUpdate = 3016,
        dtsnIndexFilePartiallyEncrypted = 3017,
        dtsnIndexFilePartiallyCorrupt = 3018,
        dtsnAutoCommitBegin = 3019,
        dtsnAutoCommitDone = 3020,
        dtsnIndexDeletedFileRemoved = 3021,
        dtsnIndexListedFileRemoved = 3022,
        dtsnIndexListedFileNotRemoved = 3023,
        dtsnIndexFolderInaccessible = 3024,
        dtsnIndexBeginThread = 3025,
        dtsnIndexEndThread = 3026,
        dtsnLastIndexStatusMessage = 3999,
        /// <summary>
        /// These are numbered 4000 and 4001, just past dtsnLastIndexStatusMessage, although they
        /// report index work. dts_pi_MergeStatusInfo.copyTo always sets 4000 as the update type.
        /// </summary>
        dtsnIndexMergeJobProgress = 4000,
        dtsnIndexVerifyProgress = 4001,
    }

    /// <summary>
    /// Each value equals the TypeId of the same format (itHTML and it_HTML are 226, itPDF and
    /// it_PDF are 227), so a number can move between the two enums only while they are kept in
    /// step. itUTF and itUTF8 share 238, so ToString shows only one of them.
    /// </summary>
    public enum OutputFormat
    {
        itHTML = 226,
        itAnsi = 202,
        itRTF = 212,
        itUTF = 238,
        itXML = 234,
        itUTF8 = 238,
        itUnformattedHTML = 256,
        itContentAsXml = 108,
        itPDF = 227,
    }

    /// <summary>
    /// Document type ids are not contiguous: 276 and 307 have no name. it_WinWrite and
    /// it_WordForDos share 215, so converting 215 back to a name yields just one of the two.
    /// </summary>
    public enum TypeId
    {
        it_None = 0,
        it_WordList = 104,
        it_ContentAsXml = 108,
        it_WordListNoOrdinal = 109,
        it_Ami = 201,
        it_Ansi = 202,
        it_Ascii = 203,
        it_Binary = 204,
        it_CompoundDoc = 205,
        it_DBF = 206,
        it_FilteredBinary = 207,
        it_HyperText = 208,
        it_MS_Word = 209,
        it_MS_Works = 210,
        it_Multimate = 211,
        it_RTF = 212,
        it_WS_2000 = 213,
        it_WS_5 = 214,
        it_WinWrite = 215,
        it_WordForDos = 215,
        it_WordForWin = 216,
        it_WordForWin6 = 217,
        it_WordPerfect42 = 218,
        it_WordPerfect5 = 219,
        it_WordPerfect6 = 220,
        it_WordStar = 221,
        it_XyWrite = 222,
        it_ZIP = 223,
        it_Properties = 224,
        it_Excel5 = 225,
        it_HTML = 226,
        it_PDF = 227,
        it_WordForWin97 = 228,
        it_Excel97 = 229,
        it_PowerPoint = 230,
        it_EncryptedHtml = 231,
        it_DatabaseRecord = 232,
        it_SegmentedText = 233,
        it_XML = 234,
        it_WordPerfectEmbedded = 235,
        it_Unicode = 236,
        it_EudoraMessage = 237,
        it_Utf8 = 238,
        it_DjVu = 239,
        it_OutlookExpressMessage = 240,
        it_MimeMessage = 241,
        it_SingleByteText = 242,
        it_MBoxArchive = 243,
        it_FilteredBinaryUnicode = 244,
        it_ZIP_zlib = 245,
        it_OutlookMsgFile = 246,
        it_TreepadHjtFile = 247,
        it_PfsProfessionalWrite = 248,
        it_FilteredBinaryUnicodeStream = 249,
        it_DocFile = 250,
        it_Media = 251,
        it_NonTextData = 252,
        it_EML = 253,
        it_MicrosoftWord = 254,
        it_Utf8F = 255,
        it_UnformattedHTML = 256,
        it_DatabaseRecord2 = 257,
        it_Excel2003Xml = 258,
        it_Word2003Xml = 259,
        it_OpenOfficeDocument = 260,
        it_CSV = 261,
        it_MicrosoftAccess = 262,
        it_XBase = 263,
        it_OutlookExpressMessageStore = 264,
        it_IFilter = 265,
        it_Gzip = 266,
        it_Excel4 = 267,
        it_Word12 = 268,
        it_Excel12 = 269,
        it_PowerPoint12 = 270,
        it_TNEF = 271,
        it_XPS = 272,
        it_WMF = 273,
        it_EMF = 274,
        it_TAR = 275,
        it_Excel2 = 277,
        it_Excel3 = 278,
        it_MBoxArchive2 = 279,
        it_Lotus123 = 280,
        it_MsWorksWps4 = 281,
        it_MsWorksWps6 = 282,
        it_QuattroPro = 283,
        it_QuattroPro8 = 284,
        it_OutlookMsgAsContainer = 285,
        it_MimeContainer = 286,
        it_PdfWithAttachments = 287,
        it_MicrosoftAccess2 = 288,
        it_FlashSWF = 289,
        it_RAR = 290,
        it_NoContent = 291,
        it_Excel12xlsb = 292,
        it_XfaForm = 293,
        it_MifFile = 294,
        it_WordForWindows2 = 295,
        it_ASF = 296,
        it_MP3 = 297,
        it_QuickTime = 298,
        it_MP4 = 299,
        it_M4A = 300,
        it_MPG = 301,
        it_JPEG = 302,
        it_TIFF = 303,
        it_MDI = 304,
        it_GIF = 305,
        it_PNG = 306,
        it_CAB = 308,
        it_evveVanIndex = 309,
        it_HtmlHelp = 310,
        it_TrueTypeFont = 311,
        it_WAV = 312,
        it_BMP = 313,
        it_AVI = 314,
        it_Visio = 315,
        it_Ichitaro = 316,
        it_SolidWorks = 317,
        it_Unigraphics = 318,
        it_DWG = 319,
        it_DWF = 320,
        it_DXF = 321,
        it_VisioXml = 322,
        it_WordForWindows1 = 323,
        it_OutlookPst = 324,
        it_MicrosoftOfficeThemeData = 325,
        it_MIDI = 326,
        it_OutlookExpressMessageStore2 = 327,
        it_PowerPoint4 = 328,
        it_PowerPoint95 = 329,
        it_PowerPoint3 = 330,
        it_Ichitaro5 = 331,
        it_OleDataMso = 332,
        it_CsvAsReport = 333,
        it_CsvAsDocument = 334,
        it_MicrosoftAccessAsDocument = 335,
        it_XBaseAsDocument = 336,
        it_OneNote2003 = 337,
        it_OneNote2007 = 338,
        it_OneNote2010 = 339,
        it_JpegXR = 340,
        it_WindowsExecutable = 341,
        it_ElfExecutable = 342,
        it_ICalendar = 343,
        it_MicrosoftPublisher = 344,
        it_MicrosoftPhotoEditor = 345,
        it_PhotoshopImage = 346,
        it_Cals = 347,
        it_iWork2009 = 348,
        it_iWork2009Pages = 349,
        it_iWork2009Numbers = 350,
        it_iWork2009Keynote = 351,
        it_Visio2013 = 352,
        it_SASF = 353,
        it_Unigraphics2 = 354,
        it_OneNoteOnline = 355,
        it_OpenOfficeTextDocument = 356,
        it_OpenOfficeSpreadsheetDocument = 357,
        it_OpenOfficePresentationDocument = 358,
        it_7z = 359,
        it_ICO = 360,
        it_HancomHWP = 361,
        it_HancomHWP3 = 362,
        it_VbaProject = 363,
        it_HancomHWPX = 364,
        it_AIFF = 365,
        it_FLAC = 366,
        it_OGG = 367,
        it_HEIC = 368,
        it_APE = 369,
        it_WebP = 370,
        it_JsonRecord = 371,
        it_JsonTable = 372,
        it_SVG = 373,
    }
}
