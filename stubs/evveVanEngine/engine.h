// A plain stand-in of the native evveVan Engine, for building and testing the .NET binding.
// It is not the real engine: documents are UTF-8 text files, words are runs of letters and digits
// matched without regard to case, and an index is a folder holding one plain file (index.dat).
// Options it does not model (fuzziness, stemming, synonyms, timeouts, memory settings and the like)
// are accepted and ignored. Only the entries the binding calls are here.
#pragma once
#include <cstdint>
#include <string>
#include <vector>

#define API extern "C" __attribute__((visibility("default")))

// ---- structures, laid out as the binding's [StructLayout(Sequential, Pack = 8)] ones ----

struct dts_pi_Error_Return { int ErrorCount; int ErrorCode; char* ErrorText; int WasAborted; };
struct dts_pi_VersionInfo { int minorVersion, majorVersion, build, bits; };
struct dts_pi_OptionsStruct { int structSize, TextFlags, FieldFlags, Hyphens, UnicodeFilterFlags, OtherFlags; };
struct dts_pi_Stream { const unsigned char* pData; int64_t length; };
struct dts_pi_SearchResults { void* resultsHandle; int count; };
struct dts_pi_SearchResultsItem {
    int structSize;
    const char* filename; const char* title; const char* indexRetrievedFrom; const char* sortKey;
    const int* hits; int hitCount; int docId; int score; int size; int typeId; int whichIndex;
    int64_t modified;
};
typedef int (*CheckForAbortFn)(void* thisHandle);

// ---- errors (codes the stand-in reports) ----
enum { errBadArgument = 1, errNotFound = 2, errAlreadyExists = 3, errReadFailed = 4, errWriteFailed = 5,
       errAborted = 6, errBadFormat = 7, errUnsupported = 8 };
void addError(dts_pi_Error_Return* err, int code, const std::string& message);

// ---- strings ----
std::string utf8(const char16_t* s);            // UTF-16 in, UTF-8 out (null gives "")
std::u16string utf16(const std::string& s);      // UTF-8 in, UTF-16 out
void* newString(const std::string& s);           // a dtssString handle
void* newWString(const std::u16string& s);       // a dtssWString handle
void* newIntArray(const std::vector<int>& v);    // a dtssIntArray handle
std::vector<std::string> splitList(const std::string& s); // items separated by tabs, newlines or ';'
bool readFile(const std::string& path, std::string& out);
bool writeFile(const std::string& path, const std::string& data);
bool wildcardMatch(const std::string& pattern, const std::string& name); // * and ?, case-insensitive
// The files under folders (lists, see splitList) that an include filter (when any) and no exclude filter match, sorted.
std::vector<std::string> filesIn(const std::string& folders, const std::string& include, const std::string& exclude, dts_pi_Error_Return* err);
std::string lower(std::string s);
int64_t fileTime(const std::string& path);       // seconds since 1970, or -1 when missing
void debugLog(const std::string& line);
int detectType(const std::string& content);       // a TypeId from the first bytes

// ---- words ----
struct Word { std::string text; size_t start, end; }; // text in lower case; start and end are byte offsets
std::vector<Word> words(const std::string& text);

// ---- indexes ----
struct Doc {
    int id = 0; bool deleted = false; int64_t date = 0; int64_t size = 0; int typeId = 0;
    std::string name, fields, text;  // fields: name TAB value TAB name TAB value ...
};
struct Index {
    std::string path; int flags = 0; int64_t created = 0, updated = 0, compressed = 0; int nextId = 1;
    std::vector<Doc> docs;
    bool exists() const;
    bool load();        // false when there is no index at path
    bool save() const;
    Doc* find(int id);
    Doc* findByName(const std::string& name);
};

// ---- searching ----
struct Request { std::vector<std::string> terms; bool any = false; };
Request parseRequest(const std::string& request, int searchFlags);
std::vector<int> hitsIn(const std::string& text, const Request& r); // word ordinals; empty when it doesn't match

// ---- search results ----
struct Item {
    std::string filename, title, indexPath, sortKey;
    std::vector<int> hits; int docId = 0, score = 0, size = 0, typeId = 0, whichIndex = 0; int64_t modified = 0;
};
struct Results { std::vector<Item> items; std::string request; int searchFlags = 0; };
Results* resultsOf(dts_pi_SearchResults* r);     // creates the results when the handle is null
void syncCount(dts_pi_SearchResults* r);
void fillItem(const Item& it, dts_pi_SearchResultsItem* out);
Item makeItem(const Doc& d, const std::string& indexPath, const std::vector<int>& hits, int whichIndex);

// ---- search ----
struct dts_pi_SearchJob {
    int StructSize, AutoStopLimit, MaxFilesToRetrieve, Fuzziness, SearchFlags, TimeoutSeconds;
    const char16_t *Request, *FileConditions, *BooleanConditions, *IndexesToSearch;
    int bWantOutputSearchFilter;
    const char16_t *FoldersToSearch, *IncludeFilters, *ExcludeFilters;
    int UnindexedSearchFlags;
    void *IndexCacheHandle, *SearchFilterHandle;
    const char16_t* FieldWeights;
};
struct dts_pi_SearchStatusHandler;
// Runs job's search into out (replacing its items); handler may be null.
void runSearch(const dts_pi_SearchJob* job, Results* out, dts_pi_Error_Return* err, dts_pi_SearchStatusHandler* handler);

// ---- search filters (filter.cpp) ----
bool filterSelects(void* filter, const std::string& indexPath, int docId); // true when filter is null
