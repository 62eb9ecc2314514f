// Stand-in of the native evveVan Engine: index jobs, index lists and info. See engine.h.
#include "engine.h"
#include <algorithm>
#include <ctime>
#include <map>
#include <set>
#include <sys/stat.h>

struct dts_pi_IndexJob {
    int TimeoutSeconds, ActionAdd, ActionCompress, ActionCreate, ActionMerge, ActionRemoveDeleted, ActionRemoveListed,
        ActionVerify, AutoCommitIntervalMB, IndexingFlags, MaxMemToUseMB, StartingDocId, ThreadCount;
    const char16_t *EnumerableFields, *ExcludeFilters, *FoldersToIndex, *IncludeFilters, *IndexesToMerge, *IndexPath,
        *StoredFields, *TempFileDir, *ToAddFileListName, *ToRemoveListName, *CreateCompatibleIndexPath;
};
struct dts_pi_IndexProgressInfo {
    int structSize, updateType, step, percentDone, filesToIndex, filesIndexed, docsInIndex, wordsInIndex;
    const char* fileName; const char* indexPath;
};
struct dts_pi_MergeStatusInfo {
    int structSize; const char* text; int docsChecked, docsToMerge, docsMerged, wordsToMerge, wordsMerged, step,
        docsAdded, docsSkipped, docsUpdated, percentDone, reserved[16];
};
struct dts_pi_VerifyStatusInfo {
    int structSize; const char16_t* text; int docsToVerify, docsVerified, wordsToVerify, wordsVerified, step, percentDone;
    unsigned kbytesInIndex, kwordsInIndex; int reserved[18];
};
struct dts_pi_IndexStatusHandler {
    int bHaveData; void* thisHandle;
    void (*pOnProgressUpdateFn)(dts_pi_IndexProgressInfo*, void*);
    void (*pOnMergeStatusUpdateFn)(dts_pi_MergeStatusInfo*, void*);
    void (*pOnVerifyStatusUpdateFn)(dts_pi_VerifyStatusInfo*, void*);
    CheckForAbortFn pCheckForAbortFn;
};
struct dts_pi_DataSourceDoc { const char16_t *Name, *Fields; int64_t ModifiedTime; };
struct dts_pi_DataSourceDocResult { int DocId, DocWordCount, DocTypeId, WasDocError; const char* DocError; };
struct dts_pi_DataSource {
    int bHaveData; void* thisHandle;
    int (*pGetNextDocFn)(dts_pi_DataSourceDoc*, dts_pi_Stream*, void*);
    int (*pRewindFn)(void*);
    void (*pNotifyDocResultFn)(dts_pi_DataSourceDocResult*, void*);
};
struct dts_pi_DataSourceArray { int valid1; std::vector<dts_pi_DataSource>* pObject; int valid2; };
struct dts_pi_IndexInfo {
    int structSize, docCount, obsoleteCount, wordCount, flags; int64_t indexSize, createdDate, updatedDate, compressedDate;
};
struct dts_pi_ListIndexJob {
    int timeoutSeconds, fOutputToString, outputStringMaxSize, listFlags, searchFlags, fuzziness;
    const char16_t *toMatch, *indexPath, *outputFile;
};
struct dts_pi_String_Return { void* OutputString; int fOutputStringWasTruncated; };

// Words (0x1), files (0x2), field names (0x4) of live documents matching a pattern: occurrences, documents.
typedef std::map<std::string, std::pair<int, int>> Tally;
static Tally tally(const Index& ix, int flags, const std::string& match)
{
    Tally t;
    for (const Doc& d : ix.docs) {
        if (d.deleted)
            continue;
        std::vector<std::string> keys;
        if (flags & 1) for (const Word& w : words(d.text)) keys.push_back(w.text);
        if (flags & 2) keys.push_back(d.name);
        int tabs = 0;
        for (char c : flags & 4 ? "\t" + d.fields : "") // name TAB value TAB ...
            if (c == '\t') { if (tabs++ % 2 == 0) keys.emplace_back(); }
            else if (tabs % 2) keys.back() += c;
        std::set<std::string> seen;
        for (const std::string& k : keys)
            if (!k.empty() && (match.empty() || wildcardMatch(match, k))) {
                t[k].first++;
                if (seen.insert(k).second) t[k].second++;
            }
    }
    return t;
}

// One run of an index job: the index, what it reports and whether the caller stopped it.
struct IndexRun {
    Index ix;
    dts_pi_IndexStatusHandler* handler;
    dts_pi_Error_Return* err;
    int filesToIndex = 0, filesIndexed = 0, liveDocs = 0;
    std::map<std::string, int> wordDocs; // the live documents each word is in

    void count(const Doc& d, int by)
    {
        std::set<std::string> seen;
        liveDocs += by;
        for (const Word& w : words(d.text))
            if (seen.insert(w.text).second && (wordDocs[w.text] += by) == 0) wordDocs.erase(w.text);
    }

    void recount()
    {
        wordDocs.clear();
        liveDocs = 0;
        for (const Doc& d : ix.docs)
            if (!d.deleted) count(d, 1);
    }

    void progress(int updateType, int step, const std::string& file = "")
    {
        if (!handler || !handler->pOnProgressUpdateFn)
            return;
        dts_pi_IndexProgressInfo p = {sizeof(p), updateType, step, 0, filesToIndex, filesIndexed, liveDocs, (int)wordDocs.size(),
                                      file.c_str(), ix.path.c_str()};
        p.percentDone = filesToIndex ? filesIndexed * 100 / filesToIndex : 100;
        handler->pOnProgressUpdateFn(&p, handler->thisHandle);
    }

    bool aborted()
    {
        if (err->WasAborted || !handler || !handler->pCheckForAbortFn || !handler->pCheckForAbortFn(handler->thisHandle))
            return err->WasAborted;
        addError(err, errAborted, "The index job was stopped by the caller");
        return true;
    }

    // Adds a document, or updates the one of the same name; returns its id.
    int add(Doc d)
    {
        Doc* old = ix.findByName(d.name);
        if (old) { d.id = old->id; old->deleted = true; count(*old, -1); }
        else d.id = ix.nextId++;
        ix.docs.push_back(d);
        count(d, 1);
        return d.id;
    }
};

static void addFolders(IndexRun& run, const dts_pi_IndexJob* job)
{
    std::vector<std::string> files = filesIn(utf8(job->FoldersToIndex), utf8(job->IncludeFilters), utf8(job->ExcludeFilters), run.err);
    run.filesToIndex += (int)files.size();
    run.progress(3004 /* dtsnIndexCheckingFiles */, 3 /* ixStepCheckingFiles */);
    for (const std::string& f : files) {
        if (run.aborted())
            return;
        Doc d;
        d.name = f; d.date = fileTime(f);
        Doc* old = run.ix.findByName(f);
        if (old && old->date == d.date) { run.filesIndexed++; continue; }
        run.progress(3007 /* dtsnIndexStartingFile */, 4 /* ixStepReadingFiles */, f);
        if (!readFile(f, d.text)) {
            addError(run.err, errReadFailed, "Cannot read " + f);
            continue;
        }
        d.size = d.text.size(); d.typeId = detectType(d.text);
        run.add(d);
        run.filesIndexed++;
        run.progress(3009 /* dtsnIndexFileDone */, 4, f);
    }
}

// Rewinds a caller's data source, then adds its documents, telling it the result of each.
static void addSource(IndexRun& run, dts_pi_DataSource& ds)
{
    if (ds.bHaveData && !ds.pRewindFn(ds.thisHandle))
        return addError(run.err, errReadFailed, "The data source cannot rewind");
    dts_pi_DataSourceDoc doc;
    dts_pi_Stream s;
    while (ds.bHaveData && !run.aborted() && (doc = {}, s = {}, ds.pGetNextDocFn(&doc, &s, ds.thisHandle))) {
        Doc d;
        d.name = utf8(doc.Name); d.fields = utf8(doc.Fields); d.date = doc.ModifiedTime;
        d.text.assign((const char*)s.pData, s.pData ? (size_t)s.length : 0);
        d.size = d.text.size(); d.typeId = detectType(d.text);
        dts_pi_DataSourceDocResult r = {0, (int)words(d.text).size(), d.typeId, 0, nullptr};
        const char* e = "A document has no name";
        run.filesToIndex++;
        if (d.name.empty()) { addError(run.err, errBadArgument, e); r.WasDocError = 1; r.DocError = e; }
        else { r.DocId = run.add(d); run.filesIndexed++; run.progress(3009 /* dtsnIndexFileDone */, 4, d.name); }
        if (ds.pNotifyDocResultFn) ds.pNotifyDocResultFn(&r, ds.thisHandle);
    }
}

// Adds the live documents of other indexes, reporting once an index.
static void mergeIndexes(IndexRun& run, const std::string& paths)
{
    for (const std::string& p : splitList(paths)) {
        Index other;
        other.path = p;
        if (!other.load()) { addError(run.err, errNotFound, "No index at " + p); continue; }
        dts_pi_MergeStatusInfo m = {sizeof(m), p.c_str()};
        for (const Doc& d : other.docs)
            if (!d.deleted && !run.aborted()) { run.add(d); m.docsToMerge = ++m.docsMerged; m.wordsMerged += (int)words(d.text).size(); }
        m.step = 10; m.percentDone = 100; // ixStepMergingIndexes
        if (run.handler && run.handler->pOnMergeStatusUpdateFn) run.handler->pOnMergeStatusUpdateFn(&m, run.handler->thisHandle);
    }
}

// Checks that each live document's size matches its text.
static void verify(IndexRun& run)
{
    dts_pi_VerifyStatusInfo v = {sizeof(v)};
    for (const Doc& d : run.ix.docs)
        if (!d.deleted) {
            if (d.size != (int64_t)d.text.size()) addError(run.err, errBadFormat, d.name + " is damaged");
            v.docsToVerify = ++v.docsVerified;
            v.wordsVerified += (int)words(d.text).size();
        }
    v.step = 9; v.percentDone = 100; // ixStepVerifyingIndex
    if (run.handler && run.handler->pOnVerifyStatusUpdateFn) run.handler->pOnVerifyStatusUpdateFn(&v, run.handler->thisHandle);
}

static void executeIndexJob(dts_pi_IndexJob* job, dts_pi_Error_Return* err, std::vector<dts_pi_DataSource> sources,
                            dts_pi_IndexStatusHandler* handler)
{
    IndexRun run{Index(), handler && handler->bHaveData ? handler : nullptr, err};
    run.ix.path = utf8(job->IndexPath);
    if (run.ix.path.empty())
        return addError(err, errBadArgument, "No index path");
    run.progress(3001 /* dtsnIndexBegin */, 1 /* ixStepBegin */);
    if (job->ActionCreate) {
        if (run.ix.exists() && !(job->IndexingFlags & 1 /* dtsAlwaysAdd */))
            return addError(err, errAlreadyExists, "An index already exists at " + run.ix.path);
        run.ix.flags = job->IndexingFlags;
        run.ix.created = time(nullptr);
        run.progress(3003 /* dtsnIndexCreate */, 2 /* ixStepCreatingIndex */);
    }
    else if (!run.ix.load())
        return addError(err, errNotFound, "No index at " + run.ix.path);
    run.recount();
    if (job->ActionMerge)
        mergeIndexes(run, utf8(job->IndexesToMerge));
    if (job->ActionAdd)
        addFolders(run, job);
    for (dts_pi_DataSource& ds : sources)
        addSource(run, ds);
    // Deleted: named by a full path whose file is gone (data source names are not paths).
    for (Doc& d : run.ix.docs)
        d.deleted |= job->ActionRemoveDeleted && d.name[0] == '/' && fileTime(d.name) < 0;
    std::string list, listName = utf8(job->ToRemoveListName);
    if (job->ActionRemoveListed && !readFile(listName, list))
        addError(err, errNotFound, "Cannot read " + listName);
    for (const std::string& name : splitList(list))
        if (Doc* d = run.ix.findByName(name)) d->deleted = true;
    run.recount();
    if (job->ActionCompress) {
        run.progress(3013 /* dtsnIndexCompressProgress */, 7 /* ixStepCompressing */);
        auto& docs = run.ix.docs;
        docs.erase(std::remove_if(docs.begin(), docs.end(), [](const Doc& d) { return d.deleted; }), docs.end());
        run.ix.compressed = time(nullptr);
    }
    if (job->ActionVerify)
        verify(run);
    if (err->WasAborted)
        return;
    run.ix.updated = time(nullptr);
    if (!run.ix.save())
        return addError(err, errWriteFailed, "Cannot write the index at " + run.ix.path);
    run.progress(3002 /* dtsnIndexDone */, 8 /* ixStepDone */);
}

API void dts_pi_ExecuteIndexJob(dts_pi_IndexJob* job, dts_pi_Error_Return* err, dts_pi_DataSource* ds, dts_pi_IndexStatusHandler* handler)
{
    executeIndexJob(job, err, {*ds}, handler);
}

API void dts_pi_ExecuteIndexJob2(dts_pi_IndexJob* job, dts_pi_Error_Return* err, dts_pi_DataSourceArray* a, dts_pi_IndexStatusHandler* handler)
{
    executeIndexJob(job, err, a->pObject ? *a->pObject : std::vector<dts_pi_DataSource>(), handler);
}

API void dts_pi_DataSourceArrayAdd(dts_pi_DataSourceArray* a, dts_pi_DataSource* ds)
{
    if (!a->pObject) *a = {1, new std::vector<dts_pi_DataSource>(), 1};
    a->pObject->push_back(*ds);
}

API void dts_pi_DataSourceArrayDispose(dts_pi_DataSourceArray* a)
{
    delete a->pObject;
    *a = {};
}

API void dts_pi_ExecuteListIndexJob(dts_pi_ListIndexJob* job, dts_pi_String_Return* ret, dts_pi_Error_Return* err)
{
    Index ix;
    ix.path = utf8(job->indexPath);
    if (!ix.load())
        return addError(err, errNotFound, "No index at " + ix.path);
    std::string out, file = utf8(job->outputFile);
    for (const auto& e : tally(ix, job->listFlags, utf8(job->toMatch))) {
        out += e.first;
        if (job->listFlags & 0x8 /* dtsListIndexIncludeCount */) out += "\t" + std::to_string(e.second.first);
        if (job->listFlags & 0x800 /* dtsListIndexIncludeDocCount */) out += "\t" + std::to_string(e.second.second);
        out += "\n";
    }
    if (job->fOutputToString) ret->OutputString = newString(out);
    else if (!writeFile(file, out)) addError(err, errWriteFailed, "Cannot write " + file);
}

API void dts_pi_GetIndexInfo(const char16_t* indexPath, dts_pi_IndexInfo* info)
{
    Index ix;
    ix.path = utf8(indexPath);
    *info = {info->structSize};
    struct stat st;
    if (!ix.load() || stat((ix.path + "/index.dat").c_str(), &st) != 0)
        return;
    for (const Doc& d : ix.docs)
        (d.deleted ? info->obsoleteCount : info->docCount)++;
    info->wordCount = (int)tally(ix, 1, "").size();
    info->flags = ix.flags; info->indexSize = st.st_size;
    info->createdDate = ix.created; info->updatedDate = ix.updated; info->compressedDate = ix.compressed;
}
