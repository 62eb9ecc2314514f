// Stand-in of the native evveVan Engine: errors, strings, handles, words, the index file and the
// engine settings (version, configuration check, debug log, options). See engine.h.
#include "engine.h"
#include <algorithm>
#include <cctype>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <filesystem>
#include <fstream>
#include <sstream>
#include <sys/stat.h>

// ---- errors ----

void addError(dts_pi_Error_Return* err, int code, const std::string& message)
{
    debugLog("error " + std::to_string(code) + ": " + message);
    if (!err)
        return;
    std::string text = err->ErrorText ? std::string(err->ErrorText) + "\n" + message : message;
    free(err->ErrorText);
    err->ErrorText = strdup(text.c_str());
    if (err->ErrorCount++ == 0)
        err->ErrorCode = code;
    if (code == errAborted)
        err->WasAborted = 1;
}

API void dts_pi_DisposeErrorReturn(dts_pi_Error_Return* err)
{
    free(err->ErrorText);
    *err = dts_pi_Error_Return();
}

// ---- strings ----

std::string utf8(const char16_t* s)
{
    std::string out;
    for (; s && *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80) out += (char)c;
        else if (c < 0x800) { out += (char)(0xC0 | c >> 6); out += (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out += (char)(0xE0 | c >> 12); out += (char)(0x80 | (c >> 6 & 0x3F)); out += (char)(0x80 | (c & 0x3F)); }
        else { out += (char)(0xF0 | c >> 18); out += (char)(0x80 | (c >> 12 & 0x3F)); out += (char)(0x80 | (c >> 6 & 0x3F)); out += (char)(0x80 | (c & 0x3F)); }
    }
    return out;
}

std::u16string utf16(const std::string& s)
{
    std::u16string out;
    for (size_t i = 0; i < s.size();) {
        unsigned char b = s[i];
        int n = b < 0x80 ? 0 : b < 0xE0 ? 1 : b < 0xF0 ? 2 : 3;
        uint32_t c = n == 0 ? b : b & (0x3F >> n);
        for (int k = 1; k <= n && i + k < s.size(); k++)
            c = c << 6 | (s[i + k] & 0x3F);
        i += n + 1;
        if (c >= 0x10000) { c -= 0x10000; out += (char16_t)(0xD800 + (c >> 10)); out += (char16_t)(0xDC00 + (c & 0x3FF)); }
        else out += (char16_t)c;
    }
    return out;
}

void* newString(const std::string& s) { return new std::string(s); }
void* newWString(const std::u16string& s) { return new std::u16string(s); }
void* newIntArray(const std::vector<int>& v) { return new std::vector<int>(v); }

std::vector<std::string> splitList(const std::string& s)
{
    std::vector<std::string> out;
    std::string cur;
    for (char c : s + "\n") {
        if (c == '\t' || c == '\n' || c == '\r' || c == ';') {
            if (!cur.empty()) out.push_back(cur);
            cur.clear();
        }
        else cur += c;
    }
    return out;
}

bool readFile(const std::string& path, std::string& out)
{
    std::ifstream f(path, std::ios::binary);
    if (!f)
        return false;
    std::ostringstream ss;
    ss << f.rdbuf();
    out = ss.str();
    return true;
}

bool writeFile(const std::string& path, const std::string& data)
{
    std::ofstream f(path, std::ios::binary | std::ios::trunc);
    f << data;
    return (bool)f;
}

std::string lower(std::string s)
{
    for (char& c : s) c = (char)tolower((unsigned char)c);
    return s;
}

bool wildcardMatch(const std::string& pattern, const std::string& name)
{
    std::string p = lower(pattern), n = lower(name);
    size_t pi = 0, ni = 0, star = std::string::npos, mark = 0;
    while (ni < n.size()) {
        if (pi < p.size() && (p[pi] == '?' || p[pi] == n[ni])) { pi++; ni++; }
        else if (pi < p.size() && p[pi] == '*') { star = pi++; mark = ni; }
        else if (star != std::string::npos) { pi = star + 1; ni = ++mark; }
        else return false;
    }
    while (pi < p.size() && p[pi] == '*') pi++;
    return pi == p.size();
}

static bool matchesAny(const std::vector<std::string>& filters, const std::string& path)
{
    for (const std::string& f : filters)
        if (wildcardMatch(f, path) || wildcardMatch(f, path.substr(path.rfind('/') + 1))) return true;
    return false;
}

std::vector<std::string> filesIn(const std::string& folders, const std::string& include, const std::string& exclude, dts_pi_Error_Return* err)
{
    namespace fs = std::filesystem;
    std::vector<std::string> inc = splitList(include), exc = splitList(exclude), out;
    for (const std::string& folder : splitList(folders)) {
        std::error_code ec;
        fs::recursive_directory_iterator e(fs::absolute(folder).lexically_normal(), fs::directory_options::skip_permission_denied, ec), end;
        if (ec) addError(err, errNotFound, "Folder not found: " + folder);
        for (; e != end; e.increment(ec))
            if (e->is_regular_file() && (inc.empty() || matchesAny(inc, e->path())) && !matchesAny(exc, e->path()))
                out.push_back(e->path());
    }
    std::sort(out.begin(), out.end());
    out.erase(std::unique(out.begin(), out.end()), out.end());
    return out;
}

int64_t fileTime(const std::string& path)
{
    struct stat st;
    return stat(path.c_str(), &st) == 0 ? (int64_t)st.st_mtime : -1;
}

int detectType(const std::string& content)
{
    std::string head = lower(content.substr(0, 64));
    size_t i = head.find_first_not_of(" \t\r\n");
    head = i == std::string::npos ? "" : head.substr(i);
    if (head.compare(0, 4, "%pdf") == 0) return 227;                                   // it_PDF
    if (content.size() > 262 && content.compare(257, 5, "ustar") == 0) return 275;     // it_TAR
    if (head.compare(0, 5, "<html") == 0 || head.compare(0, 14, "<!doctype html") == 0) return 226; // it_HTML
    if (head.compare(0, 5, "<?xml") == 0) return 234;                                  // it_XML
    if (content.find('\0') != std::string::npos) return 204;                          // it_Binary
    for (unsigned char c : content)
        if (c >= 0x80) return 238;                                                     // it_Utf8
    return 202;                                                                        // it_Ansi
}

API int dtssStringGetLength(std::string* h) { return (int)h->size(); }
API int dtssStringGetText(std::string* h, char* buf, int bufferSize)
{
    int n = std::min((int)h->size(), bufferSize - 1);
    memcpy(buf, h->data(), n);
    buf[n] = 0;
    return n;
}
API void dtssStringDelete(std::string* h) { delete h; }

API int dtssWStringGetLength(std::u16string* h) { return (int)h->size(); }
API const char16_t* dtssWStringGetBuffer(std::u16string* h) { return h->c_str(); }
API int dtssWStringGetText(std::u16string* h, char16_t* buf, int bufferSize)
{
    int n = std::min((int)h->size(), bufferSize - 1);
    memcpy(buf, h->data(), n * sizeof(char16_t));
    buf[n] = 0;
    return n;
}
API void dtssWStringDelete(std::u16string* h) { delete h; }

API int dtssIntArrayGetLength(std::vector<int>* h) { return (int)h->size(); }
API int dtssIntArrayGetItems(std::vector<int>* h, int* dest, int maxItems)
{
    int n = std::min((int)h->size(), maxItems);
    std::copy(h->begin(), h->begin() + n, dest);
    return n;
}
API int dtssIntArrayGetItemRange32(std::vector<int>* h, int first, int last, int* dest)
{
    int n = 0;
    for (int i = std::max(first, 0); i <= last && i < (int)h->size(); i++)
        dest[n++] = (*h)[i];
    return n;
}
API void dtssIntArrayDelete(std::vector<int>* h) { delete h; }

// ---- words ----

// The length of the separator at i: a byte that is not a letter or digit, or UTF-8 punctuation or space
// (U+2000 to U+207F, U+00A0, U+00AB, U+00BB); 0 within a word.
static size_t separator(const std::string& t, size_t i)
{
    unsigned char a = t[i], b = i + 1 < t.size() ? t[i + 1] : 0;
    return a == 0xE2 && (b == 0x80 || b == 0x81) ? 3 : a == 0xC2 && (b == 0xA0 || b == 0xAB || b == 0xBB) ? 2 : !isalnum(a) && a < 0x80;
}

std::vector<Word> words(const std::string& text)
{
    std::vector<Word> out;
    for (size_t i = 0; i < text.size();) {
        if (size_t n = separator(text, i)) { i += n; continue; }
        size_t start = i;
        while (i < text.size() && !separator(text, i)) i++;
        out.push_back({lower(text.substr(start, i - start)), start, i});
    }
    return out;
}

Request parseRequest(const std::string& request, int searchFlags)
{
    Request r;
    for (const Word& w : words(request))
        r.terms.push_back(w.text);
    r.any = (searchFlags & 0x00040000) != 0; // dtsSearchTypeAnyWords
    return r;
}

std::vector<int> hitsIn(const std::string& text, const Request& r)
{
    std::vector<int> hits;
    std::vector<bool> seen(r.terms.size());
    std::vector<Word> ws = words(text);
    for (size_t i = 0; i < ws.size(); i++)
        for (size_t t = 0; t < r.terms.size(); t++)
            if (ws[i].text == r.terms[t]) {
                if (hits.empty() || hits.back() != (int)i) hits.push_back((int)i);
                seen[t] = true;
            }
    if (r.terms.empty())
        return {};
    if (!r.any)
        for (bool s : seen)
            if (!s) return {};
    return hits;
}

// ---- the index file: a header line, then one line a document, fields separated by tabs ----

static std::string esc(const std::string& s)
{
    std::string out;
    for (char c : s)
        if (c == '\\') out += "\\\\";
        else if (c == '\t') out += "\\t";
        else if (c == '\n') out += "\\n";
        else if (c == '\r') out += "\\r";
        else out += c;
    return out;
}

static std::string unesc(const std::string& s)
{
    std::string out;
    for (size_t i = 0; i < s.size(); i++) {
        if (s[i] != '\\' || i + 1 == s.size()) { out += s[i]; continue; }
        char c = s[++i];
        out += c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
    }
    return out;
}

static std::vector<std::string> splitTabs(const std::string& line)
{
    std::vector<std::string> out(1);
    for (char c : line)
        if (c == '\t') out.emplace_back();
        else out.back() += c;
    return out;
}

static std::string indexFile(const std::string& path) { return path + "/index.dat"; }

bool Index::exists() const { return fileTime(indexFile(path)) >= 0; }

bool Index::load()
{
    std::ifstream f(indexFile(path), std::ios::binary);
    std::string line;
    if (!f || !std::getline(f, line))
        return false;
    std::vector<std::string> h = splitTabs(line);
    if (h.size() < 6 || h[0] != "evveVanIndex")
        return false;
    flags = atoi(h[1].c_str()); created = atoll(h[2].c_str()); updated = atoll(h[3].c_str());
    compressed = atoll(h[4].c_str()); nextId = atoi(h[5].c_str());
    docs.clear();
    while (std::getline(f, line)) {
        std::vector<std::string> v = splitTabs(line);
        if (v.size() < 9)
            continue;
        Doc d;
        d.id = atoi(v[1].c_str()); d.deleted = v[2] == "1"; d.date = atoll(v[3].c_str());
        d.size = atoll(v[4].c_str()); d.typeId = atoi(v[5].c_str());
        d.name = unesc(v[6]); d.fields = unesc(v[7]); d.text = unesc(v[8]);
        docs.push_back(d);
    }
    return true;
}

bool Index::save() const
{
    mkdir(path.c_str(), 0755);
    std::ostringstream s;
    s << "evveVanIndex\t" << flags << '\t' << created << '\t' << updated << '\t' << compressed << '\t' << nextId << '\n';
    for (const Doc& d : docs)
        s << "D\t" << d.id << '\t' << (d.deleted ? 1 : 0) << '\t' << d.date << '\t' << d.size << '\t' << d.typeId
          << '\t' << esc(d.name) << '\t' << esc(d.fields) << '\t' << esc(d.text) << '\n';
    return writeFile(indexFile(path), s.str());
}

Doc* Index::find(int id)
{
    for (Doc& d : docs)
        if (d.id == id && !d.deleted) return &d;
    return nullptr;
}

Doc* Index::findByName(const std::string& name)
{
    for (Doc& d : docs)
        if (d.name == name && !d.deleted) return &d;
    return nullptr;
}

// ---- search results ----

Results* resultsOf(dts_pi_SearchResults* r)
{
    if (!r->resultsHandle)
        r->resultsHandle = new Results();
    return (Results*)r->resultsHandle;
}

void syncCount(dts_pi_SearchResults* r) { r->count = (int)resultsOf(r)->items.size(); }

void fillItem(const Item& it, dts_pi_SearchResultsItem* out)
{
    out->structSize = sizeof(*out);
    out->filename = it.filename.c_str(); out->title = it.title.c_str();
    out->indexRetrievedFrom = it.indexPath.c_str(); out->sortKey = it.sortKey.c_str();
    out->hits = it.hits.data(); out->hitCount = (int)it.hits.size();
    out->docId = it.docId; out->score = it.score; out->size = it.size; out->typeId = it.typeId;
    out->whichIndex = it.whichIndex; out->modified = it.modified;
}

Item makeItem(const Doc& d, const std::string& indexPath, const std::vector<int>& hits, int whichIndex)
{
    Item it;
    it.filename = d.name; it.indexPath = indexPath; it.hits = hits; it.docId = d.id;
    it.score = (int)hits.size(); it.size = (int)d.size; it.typeId = d.typeId; it.whichIndex = whichIndex;
    it.modified = d.date;
    size_t eol = d.text.find('\n'), n = std::min(eol, (size_t)80);
    while (n && n < d.text.size() && (d.text[n] & 0xC0) == 0x80) n--; // not within a character
    it.title = d.text.substr(0, n);
    while (!it.title.empty() && isspace((unsigned char)it.title.back())) it.title.pop_back();
    return it;
}

API int dts_pi_SR_GetNthDoc(Results* h, int iDoc, dts_pi_SearchResultsItem* item)
{
    if (!h || iDoc < 0 || iDoc >= (int)h->items.size())
        return 0;
    fillItem(h->items[iDoc], item);
    return 1;
}

API void dts_pi_SR_DeleteResults(Results* h) { delete h; }

// ---- engine settings: version, options, configuration check, debug log ----

static dts_pi_OptionsStruct g_options = {sizeof(dts_pi_OptionsStruct), 0, 0, 3 /* dtsoHyphenAsSpace */, 0, 0};
static std::string g_logName;
static bool g_logFailed = false;

void debugLog(const std::string& line)
{
    if (g_logName.empty())
        return;
    FILE* f = fopen(g_logName.c_str(), "a");
    g_logFailed = !f;
    if (f) { fprintf(f, "%s\n", line.c_str()); fclose(f); }
}

API void dts_pi_GetVersion(dts_pi_VersionInfo* v)
{
    v->majorVersion = 1; v->minorVersion = 0; v->build = 1; v->bits = (int)sizeof(void*) * 8;
}

API void dts_pi_SetOptions(const dts_pi_OptionsStruct* o)
{
    g_options = *o;
    debugLog("options set");
}

API void dts_pi_GetOptions(dts_pi_OptionsStruct* o)
{
    int size = o->structSize;
    *o = g_options;
    o->structSize = size;
}

API void dts_pi_CheckConfiguration(int flags, dts_pi_Error_Return* err)
{
    if (g_options.Hyphens < 1 || g_options.Hyphens > 4)
        addError(err, errBadArgument, "Hyphens option " + std::to_string(g_options.Hyphens) + " is not one of the HyphenSettings");
    if (!g_logName.empty() && g_logFailed)
        addError(err, errWriteFailed, "Debug log " + g_logName + " cannot be written");
}

API void dts_pi_SetDebugLogging(const char16_t* logName, int flags)
{
    g_logName = utf8(logName);
    g_logFailed = false;
    debugLog("debug logging on");
}

API void dts_pi_AddToLog(const char16_t* text) { debugLog(utf8(text)); }
