// Stand-in of the native evveVan Engine: working with search results (no PDF is rendered). See engine.h.
#include "engine.h"
#include <algorithm>
#include <map>
using namespace std;

typedef map<string, string> Pairs;
struct dts_pi_CalcPdfHitRectsJob { int timeoutSeconds; Results* resultsHandle; int resultsItemIndex, dataFormatRequested; const char16_t* inputFile; };

static Item* itemAt(Results* R, int i) { return R && (size_t)i < R->items.size() ? &R->items[i] : nullptr; }

static bool in(const vector<Item>& v, const Item& o)
{
    return any_of(v.begin(), v.end(), [&](auto& i) { return i.docId == o.docId && i.indexPath == o.indexPath && i.filename == o.filename; });
}

static vector<int> ints(const string& s)
{
    vector<int> v;
    for (auto& w : words(s)) v.push_back(atoi(w.text.c_str()));
    return v;
}

// The key the sort flags name (relevance when none).
static pair<int64_t, string> key(const Item& i, int f)
{
    if (f & 0x1204) return {0, f & 4 ? i.filename : f & 0x200 ? i.title : i.sortKey};
    return {f & 0x808 ? i.modified : f & 0x10 ? i.hits.size() : f & 0x20 ? i.size : f & 0x80 ? i.whichIndex : f & 0x100 ? i.typeId : i.score, ""};
}

API int dts_pi_SR_Sort(dts_pi_SearchResults* r, int f, const char16_t*)
{
    vector<Item>& v = resultsOf(r)->items;
    stable_sort(v.begin(), v.end(), [=](auto& a, auto& b) { return !(f & 1) && (f & 2 ? key(a, f) < key(b, f) : key(b, f) < key(a, f)); });
    return 1;
}

API int dts_pi_SR_SetSortKey(dts_pi_SearchResults* r, int iItem, const char16_t* key)
{
    Item* it = itemAt(resultsOf(r), iItem);
    return it && (it->sortKey = utf8(key), true);
}

API void dts_pi_SR_UnionWith(dts_pi_SearchResults* r, dts_pi_SearchResults* other)
{
    for (auto& o : resultsOf(other)->items)
        if (!in(resultsOf(r)->items, o)) resultsOf(r)->items.push_back(o);
    syncCount(r);
}

API void dts_pi_SR_IntersectionOf(dts_pi_SearchResults* r, dts_pi_SearchResults* a, dts_pi_SearchResults* b)
{
    vector<Item> v;
    for (auto& i : resultsOf(a)->items)
        if (in(resultsOf(b)->items, i)) v.push_back(i);
    resultsOf(r)->items = v;
    syncCount(r);
}

API void dts_pi_SR_AddDoc(dts_pi_SearchResults* r, const char16_t* indexPath, int docId, int hitCount, const int* hits)
{
    Index ix;
    ix.path = utf8(indexPath);
    if (Doc* d = ix.load() ? ix.find(docId) : nullptr) resultsOf(r)->items.push_back(makeItem(*d, ix.path, vector<int>(hits, hits + hitCount), 0));
    syncCount(r);
}

API void dts_pi_SR_AddDocs(dts_pi_SearchResults* r, const char16_t* indexPath, int docCount, const int* docs)
{
    for (int i = 0; i < docCount; i++) dts_pi_SR_AddDoc(r, indexPath, docs[i], 0, nullptr);
}

// Escapes XML text, or unescapes it when back.
static string xmlText(string s, bool back)
{
    const char* t[] = {"&", "&amp;", "<", "&lt;", ">", "&gt;", "\"", "&quot;"};
    for (int k = 0; k < 4; k++) {
        int j = (back ? 3 - k : k) * 2;
        string a = t[j + back], b = t[j + !back];
        for (size_t i = 0; (i = s.find(a, i)) != string::npos; i += b.size()) s.replace(i, a.size(), b);
    }
    return s;
}

// An item's values by name, into p or (set) from p.
static void fields(Item& it, Pairs& p, bool set)
{
    auto s = [&](const char* k, string& v) { (set ? v : p[k]) = set ? p[k] : v; };
    auto n = [&](const char* k, auto& v) { string t = to_string(v); s(k, t); v = atoll(t.c_str()); };
    string h;
    for (int x : it.hits) h += to_string(x) + ",";
    s("filename", it.filename); s("title", it.title); s("index", it.indexPath); s("sortKey", it.sortKey); s("hits", h); it.hits = ints(h);
    n("docId", it.docId); n("score", it.score); n("size", it.size); n("typeId", it.typeId); n("whichIndex", it.whichIndex); n("modified", it.modified);
}

// URL: index, docId and hits, name=value pairs separated by ';'.
static string urlEnc(const string& s)
{
    string out;
    for (unsigned char c : s)
        out += isalnum(c) || c == '/' || c == '.' ? string(1, c) : string{'%', "0123456789ABCDEF"[c >> 4], "0123456789ABCDEF"[c & 15]};
    return out;
}

API void* dts_pi_SR_UrlEncodeItem2(dts_pi_SearchResults* r, int iItem, int maxLen, int, int, const char16_t* indexId)
{
    Item* it = itemAt(resultsOf(r), iItem);
    string ix = utf8(indexId), u;
    if (!it) return nullptr;
    u = "index=" + urlEnc(ix.empty() ? it->indexPath : ix) + ";docId=" + to_string(it->docId) + ";hits=";
    for (int h : it->hits) u += to_string(h) + ",";
    if (maxLen > 0) u.erase(u.find_last_of(",=", maxLen - 1) + 1); // whole hits only
    return newString(u);
}

API int dts_pi_SR_UrlDecodeItem(dts_pi_SearchResults* r, const char16_t* url, const char16_t* indexPath)
{
    Pairs p;
    for (auto& kv : splitList(utf8(url))) {
        string& v = p[kv.substr(0, kv.find('='))];
        for (size_t k = kv.find('=') + 1; k && k < kv.size(); k += kv[k] == '%' ? 3 : 1)
            v += kv[k] == '%' ? (char)strtol(kv.substr(k + 1, 2).c_str(), nullptr, 16) : kv[k];
    }
    int n = r->count;
    auto hits = ints(p["hits"]);
    dts_pi_SR_AddDoc(r, indexPath && *indexPath ? indexPath : utf16(p["index"]).c_str(), atoi(p["docId"].c_str()), hits.size(), hits.data());
    return r->count > n;
}

API void* dts_pi_SR_SerializeAsXml(dts_pi_SearchResults* r, int iItem)
{
    Results* R = resultsOf(r);
    string x = "<SearchResults request=\"" + xmlText(R->request, false) + "\">\n";
    if (iItem >= 0 && !itemAt(R, iItem)) return nullptr;
    for (int i = max(iItem, 0); i < (iItem < 0 ? (int)R->items.size() : iItem + 1); i++) {
        Pairs p;
        fields(R->items[i], p, false);
        x += "<Item";
        for (auto& kv : p) x += " " + kv.first + "=\"" + xmlText(kv.second, false) + "\"";
        x += "/>\n";
    }
    return newString(x + "</SearchResults>\n");
}

static Pairs attrs(const string& s)
{
    Pairs m;
    for (size_t i = 0, e, q; (e = s.find("=\"", i)) != string::npos && (q = s.find('"', e + 2)) != string::npos; i = q + 1)
        m[s.substr(s.rfind(' ', e) + 1, e - s.rfind(' ', e) - 1)] = xmlText(s.substr(e + 2, q - e - 2), true);
    return m;
}

API int dts_pi_SR_SerializeFromXml(dts_pi_SearchResults* r, const char16_t* xml)
{
    string s = utf8(xml);
    size_t i = s.find("<SearchResults "), e;
    Results* R = resultsOf(r);
    if (i == string::npos) return 0;
    R->request = attrs(s.substr(i, s.find('>', i) - i))["request"];
    R->items.clear();
    for (; (i = s.find("<Item ", i)) != string::npos && (e = s.find("/>", i)) != string::npos; i = e) {
        Pairs p = attrs(s.substr(i, e - i));
        fields(R->items.emplace_back(), p, true);
    }
    syncCount(r);
    return 1;
}

// Re-reads the file: hits, size, date.
API int dts_pi_SR_AutoUpdateSearchItem(dts_pi_SearchResults* r, int iItem, const char16_t* tempFilename)
{
    Item* it = itemAt(resultsOf(r), iItem);
    string file = utf8(tempFilename), t;
    if (!it || !readFile(file = file.empty() ? it->filename : file, t)) return 0;
    it->hits = hitsIn(t, parseRequest(resultsOf(r)->request, resultsOf(r)->searchFlags));
    it->score = it->hits.size(); it->size = t.size(); it->modified = fileTime(file);
    return 1;
}

API void* dts_pi_SR_MakePdfWebHighlightFile(Results* h, int iDoc)
{
    Item* it = itemAt(h, iDoc);
    string x = "<XML><Body units=words>\n<Highlight>\n";
    if (!it) return nullptr;
    for (int hit : it->hits) x += "<loc pg=0 pos=" + to_string(hit) + " len=1>\n";
    return newString(x + "</Highlight>\n</Body>\n</XML>\n");
}

// Five ints a hit: page, left, top, right, bottom; characters 6 wide, lines 12 high.
static void* hitRects(Results* h, int iItem, string file, dts_pi_Error_Return* err)
{
    Item* it = itemAt(h, iItem);
    string t;
    if (!it) return addError(err, errBadArgument, "No such item"), nullptr;
    if (!readFile(file = file.empty() ? it->filename : file, t)) return addError(err, errNotFound, "Cannot read " + file), nullptr;
    auto ws = words(t);
    vector<int> v;
    for (size_t h : it->hits)
        if (h < ws.size()) {
            int x = 0, y = 0;
            for (size_t k = 0; k < ws[h].start; k++) t[k] == '\n' ? x = 0, y += 12 : x += 6;
            v.insert(v.end(), {1, x, y, x + int(ws[h].end - ws[h].start) * 6, y + 12});
        }
    return newIntArray(v);
}

API void* dts_pi_SR_CalcPdfHitRects(dts_pi_SearchResults* r, int iItem, const char16_t* inputFile)
{
    return hitRects(resultsOf(r), iItem, utf8(inputFile), nullptr);
}

API void* dts_pi_ExecuteCalcPdfHitRectsJob(dts_pi_CalcPdfHitRectsJob* job, dts_pi_Error_Return* err)
{
    return hitRects(job->resultsHandle, job->resultsItemIndex, utf8(job->inputFile), err);
}
