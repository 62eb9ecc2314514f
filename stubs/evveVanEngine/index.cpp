// Stand-in of the native evveVan Engine: index jobs. See engine.h.
#include "engine.h"
#include <ctime>
#include <dirent.h>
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
struct dts_pi_IndexStatusHandler {
    int bHaveData; void* thisHandle;
    void (*pOnProgressUpdateFn)(dts_pi_IndexProgressInfo*, void*);
    void (*pOnMergeStatusUpdateFn)(void*, void*);
    void (*pOnVerifyStatusUpdateFn)(void*, void*);
    CheckForAbortFn pCheckForAbortFn;
};

// One run of an index job: the index, what it reports and whether the caller stopped it.
struct IndexRun {
    Index ix;
    dts_pi_IndexStatusHandler* handler;
    dts_pi_Error_Return* err;
    int filesToIndex = 0, filesIndexed = 0;

    void progress(int updateType, int step, const std::string& file = "")
    {
        if (!handler || !handler->bHaveData || !handler->pOnProgressUpdateFn)
            return;
        dts_pi_IndexProgressInfo p = {sizeof(p), updateType, step, 0, filesToIndex, filesIndexed, 0, 0, file.c_str(), ix.path.c_str()};
        p.percentDone = filesToIndex ? filesIndexed * 100 / filesToIndex : 100;
        for (const Doc& d : ix.docs)
            if (!d.deleted) { p.docsInIndex++; p.wordsInIndex += (int)words(d.text).size(); }
        handler->pOnProgressUpdateFn(&p, handler->thisHandle);
    }

    bool aborted()
    {
        if (!handler || !handler->bHaveData || !handler->pCheckForAbortFn || !handler->pCheckForAbortFn(handler->thisHandle))
            return false;
        addError(err, errAborted, "The index job was stopped by the caller");
        return true;
    }

    // Adds a document, or updates the one of the same name.
    void add(Doc d)
    {
        Doc* old = ix.findByName(d.name);
        if (old) { d.id = old->id; old->deleted = true; }
        else d.id = ix.nextId++;
        ix.docs.push_back(d);
    }
};

static void listFiles(const std::string& folder, std::vector<std::string>& out)
{
    DIR* dir = opendir(folder.c_str());
    if (!dir)
        return;
    while (dirent* e = readdir(dir)) {
        std::string name = e->d_name, path = folder + "/" + name;
        struct stat st;
        if (name == "." || name == ".." || stat(path.c_str(), &st) != 0)
            continue;
        if (S_ISDIR(st.st_mode)) listFiles(path, out);
        else out.push_back(path);
    }
    closedir(dir);
}

static bool matchesAny(const std::vector<std::string>& filters, const std::string& path)
{
    std::string name = path.substr(path.rfind('/') + 1);
    for (const std::string& f : filters)
        if (wildcardMatch(f, name) || wildcardMatch(f, path)) return true;
    return false;
}

static void addFolders(IndexRun& run, const dts_pi_IndexJob* job)
{
    std::vector<std::string> files, include = splitList(utf8(job->IncludeFilters)), exclude = splitList(utf8(job->ExcludeFilters));
    for (const std::string& folder : splitList(utf8(job->FoldersToIndex))) {
        struct stat st;
        if (stat(folder.c_str(), &st) != 0 || !S_ISDIR(st.st_mode)) {
            addError(run.err, errNotFound, "Folder to index not found: " + folder);
            continue;
        }
        std::vector<std::string> all;
        listFiles(folder, all);
        for (const std::string& f : all)
            if ((include.empty() || matchesAny(include, f)) && !matchesAny(exclude, f)) files.push_back(f);
    }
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
        d.size = (int64_t)d.text.size(); d.typeId = detectType(d.text);
        run.add(d);
        run.filesIndexed++;
        run.progress(3009 /* dtsnIndexFileDone */, 4, f);
    }
}

API void dts_pi_ExecuteIndexJob(dts_pi_IndexJob* job, dts_pi_Error_Return* err, void* dataSource, dts_pi_IndexStatusHandler* handler)
{
    IndexRun run{Index(), handler, err};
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
    if (job->ActionAdd)
        addFolders(run, job);
    if (err->WasAborted)
        return;
    run.ix.updated = time(nullptr);
    if (!run.ix.save())
        return addError(err, errWriteFailed, "Cannot write the index at " + run.ix.path);
    run.progress(3002 /* dtsnIndexDone */, 8 /* ixStepDone */);
}
