// Stand-in of the native evveVan Engine: search jobs over indexes and folders not indexed. See engine.h.
#include "engine.h"
#include <algorithm>
#include <filesystem>

struct dts_pi_SearchProgressInfo { int structSize, updateType, filesToSearch, filesSearched, totalHitCount, totalFileCount; const char* currentIndexPath; };
struct dts_pi_SearchFileInfo { int structSize; const char* filename; int hitCount; };
struct dts_pi_SearchProgressReturn { int vetoThisItem, changedItemScore, newItemScore; };
struct dts_pi_SearchStatusHandler {
    int bHaveData; void* thisHandle;
    void (*pOnFoundFn)(dts_pi_SearchResultsItem*, dts_pi_SearchProgressReturn*, void*);
    void (*pOnProgressUpdateFn)(dts_pi_SearchProgressInfo*, dts_pi_SearchFileInfo*, void*);
    void (*pOnSearchingFileFn)(const char* file, int filesToSearch, int filesSearched, void*);
    void (*pOnSearchingIndexFn)(const char* indexPath, void*);
    CheckForAbortFn pCheckForAbortFn;
};

// Hits of a case-sensitive request: its words as written.
static std::vector<int> exactHits(const std::string& text, const std::string& req, bool any)
{
    std::vector<std::string> terms;
    for (const Word& w : words(req))
        terms.push_back(req.substr(w.start, w.end - w.start));
    std::vector<bool> seen(terms.size());
    std::vector<int> hits;
    std::vector<Word> ws = words(text);
    for (size_t i = 0; i < ws.size(); i++)
        for (size_t t = 0; t < terms.size(); t++)
            if (text.compare(ws[i].start, ws[i].end - ws[i].start, terms[t]) == 0) {
                if (hits.empty() || hits.back() != (int)i) hits.push_back((int)i);
                seen[t] = true;
            }
    return !any && std::count(seen.begin(), seen.end(), false) ? std::vector<int>() : hits;
}

// One run of a search: what it found, whom it tells and whether it must stop.
struct SearchRun {
    const dts_pi_SearchJob* job; Results* out; dts_pi_Error_Return* err; dts_pi_SearchStatusHandler* h;
    Request req; std::string index; int toSearch = 0, searched = 0, hitCount = 0; bool stop = false;

    bool on() const { return h && h->bHaveData; }

    void progress(int type, const std::string& file = "", int hits = 0)
    {
        dts_pi_SearchProgressInfo p = {sizeof(p), type, toSearch, searched, hitCount, (int)out->items.size(), index.c_str()};
        dts_pi_SearchFileInfo f = {sizeof(f), file.c_str(), hits};
        if (on() && h->pOnProgressUpdateFn) h->pOnProgressUpdateFn(&p, &f, h->thisHandle);
    }

    bool next()
    {
        if (!stop && on() && h->pCheckForAbortFn && h->pCheckForAbortFn(h->thisHandle)) {
            addError(err, errAborted, "The search was stopped by the caller");
            stop = true;
        }
        return !stop;
    }

    void found(const Doc& d, const std::vector<int>& hits, int which)
    {
        searched++;
        if (hits.empty())
            return;
        out->items.push_back(makeItem(d, index, hits, which));
        hitCount += (int)hits.size();
        dts_pi_SearchResultsItem it;
        dts_pi_SearchProgressReturn r = {};
        fillItem(out->items.back(), &it);
        if (on() && h->pOnFoundFn) h->pOnFoundFn(&it, &r, h->thisHandle);
        progress(2004 /* dtsnSearchFound */, d.name, (int)hits.size());
        stop |= job->AutoStopLimit > 0 && (int)out->items.size() >= job->AutoStopLimit;
    }
};

static bool matchesAny(const std::vector<std::string>& filters, const std::string& path)
{
    for (const std::string& f : filters)
        if (wildcardMatch(f, path) || wildcardMatch(f, path.substr(path.rfind('/') + 1))) return true;
    return false;
}

void runSearch(const dts_pi_SearchJob* job, Results* out, dts_pi_Error_Return* err, dts_pi_SearchStatusHandler* h)
{
    std::string request = utf8(job->Request);
    SearchRun run{job, out, err, h, parseRequest(request, job->SearchFlags)};
    out->items.clear();
    out->request = request;
    std::vector<std::string> paths = splitList(utf8(job->IndexesToSearch)), folders = splitList(utf8(job->FoldersToSearch)), files,
        include = splitList(utf8(job->IncludeFilters)), exclude = splitList(utf8(job->ExcludeFilters));
    if (run.req.terms.empty())
        return addError(err, errBadArgument, "The request has no words");
    if (paths.empty() && folders.empty())
        return addError(err, errBadArgument, "No index or folder to search");
    std::vector<Index> ixs(paths.size());
    for (size_t i = 0; i < ixs.size(); i++) {
        ixs[i].path = paths[i];
        if (!ixs[i].load()) { addError(err, errNotFound, "No index at " + paths[i]); ixs[i].path.clear(); }
        for (const Doc& d : ixs[i].docs) run.toSearch += !d.deleted;
    }
    for (const std::string& folder : folders) {
        std::error_code ec;
        if (!std::filesystem::is_directory(folder, ec)) { addError(err, errNotFound, "Folder to search not found: " + folder); continue; }
        for (const auto& e : std::filesystem::recursive_directory_iterator(folder, ec))
            if (e.is_regular_file() && (include.empty() || matchesAny(include, e.path())) && !matchesAny(exclude, e.path()))
                files.push_back(e.path());
    }
    std::sort(files.begin(), files.end());
    run.toSearch += (int)files.size();
    run.progress(2001 /* dtsnSearchBegin */);
    for (size_t i = 0; i < ixs.size() && run.next(); i++) {
        if ((run.index = ixs[i].path).empty())
            continue;
        if (run.on() && h->pOnSearchingIndexFn) h->pOnSearchingIndexFn(run.index.c_str(), h->thisHandle);
        for (const Doc& d : ixs[i].docs)
            if (!d.deleted && filterSelects(job->SearchFilterHandle, run.index, d.id) && run.next()) run.found(d, hitsIn(d.text, run.req), (int)i);
    }
    run.index.clear();
    for (const std::string& f : files) {
        if (!run.next())
            break;
        if (run.on() && h->pOnSearchingFileFn) h->pOnSearchingFileFn(f.c_str(), run.toSearch, run.searched, h->thisHandle);
        Doc d;
        d.name = f; d.date = fileTime(f);
        if (!readFile(f, d.text)) { addError(err, errReadFailed, "Cannot read " + f); continue; }
        d.size = (int64_t)d.text.size(); d.typeId = detectType(d.text);
        run.found(d, job->UnindexedSearchFlags & 1 /* dtsUSearchCaseSensitive */ ? exactHits(d.text, request, run.req.any) : hitsIn(d.text, run.req), 0);
    }
    std::stable_sort(out->items.begin(), out->items.end(), [](const Item& a, const Item& b) { return a.score > b.score; });
    if (job->MaxFilesToRetrieve > 0 && (int)out->items.size() > job->MaxFilesToRetrieve)
        out->items.resize(job->MaxFilesToRetrieve);
    run.progress(2002 /* dtsnSearchDone */);
}

API void dts_pi_ExecuteSearchJob(const dts_pi_SearchJob* job, dts_pi_SearchResults* res, dts_pi_Error_Return* err, dts_pi_SearchStatusHandler* h)
{
    runSearch(job, resultsOf(res), err, h);
    syncCount(res);
}
