// Stand-in of the native evveVan Engine: searching indexes and folders not indexed. See engine.h.
#include "engine.h"
#include <algorithm>
#include <set>

struct dts_pi_SearchProgressInfo { int structSize, updateType, filesToSearch, filesSearched, totalHitCount, totalFileCount; const char* currentIndexPath; };
struct dts_pi_SearchFileInfo { int structSize; const char* filename; int hitCount; };
struct dts_pi_SearchStatusHandler {
    int bHaveData; void* thisHandle;
    void (*pOnFoundFn)(dts_pi_SearchResultsItem*, int* progressReturn, void*);
    void (*pOnProgressUpdateFn)(dts_pi_SearchProgressInfo*, dts_pi_SearchFileInfo*, void*);
    void (*pOnSearchingFileFn)(const char* file, int filesToSearch, int filesSearched, void*);
    void (*pOnSearchingIndexFn)(const char* indexPath, void*);
    CheckForAbortFn pCheckForAbortFn;
};

// Hits of a case-sensitive request: its words as written.
static std::vector<int> exactHits(const std::string& text, const std::string& req, bool any)
{
    std::set<std::string> terms, seen;
    std::vector<int> hits;
    for (const Word& w : words(req))
        terms.insert(req.substr(w.start, w.end - w.start));
    std::vector<Word> ws = words(text);
    for (size_t i = 0; i < ws.size(); i++)
        if (terms.count(text.substr(ws[i].start, ws[i].end - ws[i].start)))
            seen.insert(text.substr(ws[i].start, ws[i].end - ws[i].start)), hits.push_back((int)i);
    return any || seen.size() == terms.size() ? hits : std::vector<int>();
}

void runSearch(const dts_pi_SearchJob* job, Results* out, dts_pi_Error_Return* err, dts_pi_SearchStatusHandler* h)
{
    static dts_pi_SearchStatusHandler none{};
    h = h && h->bHaveData ? h : &none;
    std::string request = utf8(job->Request), index;
    Request req = parseRequest(request, job->SearchFlags);
    std::vector<std::string> paths = splitList(utf8(job->IndexesToSearch));
    std::vector<std::pair<int, Doc>> docs; // each with the index it is in, -1 for a file
    out->items.clear();
    out->request = request;
    out->searchFlags = job->SearchFlags;
    if (req.terms.empty())
        return addError(err, errBadArgument, "The request has no words");
    for (int i = 0; i < (int)paths.size(); i++) {
        Index ix;
        ix.path = paths[i];
        if (!ix.load()) addError(err, errNotFound, "No index at " + paths[i]);
        for (const Doc& d : ix.docs)
            if (!d.deleted && filterSelects(job->SearchFilterHandle, paths[i], d.id)) docs.push_back({i, d});
    }
    for (const std::string& f : filesIn(utf8(job->FoldersToSearch), utf8(job->IncludeFilters), utf8(job->ExcludeFilters), err))
        docs.push_back({-1, Doc()}), docs.back().second.name = f;
    int n = (int)docs.size(), k = 0, hitCount = 0;
    auto progress = [&](int type) {
        dts_pi_SearchProgressInfo p = {sizeof(p), type, n, k, hitCount, (int)out->items.size(), ""};
        dts_pi_SearchFileInfo f = {sizeof(f), ""};
        if (h->pOnProgressUpdateFn) h->pOnProgressUpdateFn(&p, &f, h->thisHandle);
    };
    progress(2001 /* dtsnSearchBegin */);
    for (; k < n; k++) {
        if (h->pCheckForAbortFn && h->pCheckForAbortFn(h->thisHandle)) {
            addError(err, errAborted, "The search was stopped by the caller");
            break;
        }
        auto& [i, d] = docs[k];
        index = i < 0 ? "" : paths[i];
        if (i >= 0 && (k == 0 || docs[k - 1].first != i) && h->pOnSearchingIndexFn) h->pOnSearchingIndexFn(index.c_str(), h->thisHandle);
        if (i < 0) {
            if (h->pOnSearchingFileFn) h->pOnSearchingFileFn(d.name.c_str(), n, k, h->thisHandle);
            if (!readFile(d.name, d.text)) { addError(err, errReadFailed, "Cannot read " + d.name); continue; }
            d.date = fileTime(d.name); d.size = d.text.size(); d.typeId = detectType(d.text);
        }
        std::vector<int> hits = i < 0 && job->UnindexedSearchFlags & 1 /* dtsUSearchCaseSensitive */ ? exactHits(d.text, request, req.any) : hitsIn(d.text, req);
        if (hits.empty())
            continue;
        out->items.push_back(makeItem(d, index, hits, std::max(i, 0)));
        hitCount += (int)hits.size();
        dts_pi_SearchResultsItem it;
        int ret[3] = {}; // dts_pi_SearchProgressReturn
        fillItem(out->items.back(), &it);
        if (h->pOnFoundFn) h->pOnFoundFn(&it, ret, h->thisHandle);
        if (job->AutoStopLimit > 0 && (int)out->items.size() >= job->AutoStopLimit)
            break;
    }
    std::stable_sort(out->items.begin(), out->items.end(), [](const Item& a, const Item& b) { return a.score > b.score; });
    if (job->MaxFilesToRetrieve > 0 && (int)out->items.size() > job->MaxFilesToRetrieve)
        out->items.resize(job->MaxFilesToRetrieve);
    progress(2002 /* dtsnSearchDone */);
}

API void dts_pi_ExecuteSearchJob(const dts_pi_SearchJob* job, dts_pi_SearchResults* res, dts_pi_Error_Return* err, dts_pi_SearchStatusHandler* h)
{
    runSearch(job, resultsOf(res), err, h);
    syncCount(res);
}
