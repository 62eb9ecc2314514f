// Stand-in of the native evveVan Engine: search filters (the dtsSF_* entries). See engine.h.
#include "engine.h"
#include <set>
#include <sstream>

// An index of a filter: its selected ids and the index's state when last read.
struct FilterIndex { std::string path; std::set<int> ids; int64_t updated = 0, records = 0, nextId = 1; };
struct Filter { std::vector<FilterIndex> ix; };

static FilterIndex* at(Filter* f, int i) { return i >= 0 && i < (int)f->ix.size() ? &f->ix[i] : nullptr; }

static FilterIndex* byPath(Filter* f, const std::string& path)
{
    for (FilterIndex& x : f->ix)
        if (x.path == path) return &x;
    return nullptr;
}

// Loads the index and notes its state.
static bool stamp(FilterIndex& x, Index& ix)
{
    ix.path = x.path;
    if (!ix.load()) return false;
    x.updated = ix.updated; x.records = ix.docs.size(); x.nextId = ix.nextId;
    return true;
}

static void select(FilterIndex* x, int id, int on)
{
    if (on) x->ids.insert(id);
    else x->ids.erase(id);
}

bool filterSelects(void* f, const std::string& indexPath, int docId)
{
    FilterIndex* x = f ? byPath((Filter*)f, indexPath) : nullptr;
    return !f || (x && x->ids.count(docId));
}

API Filter* dtsSF_Alloc() { return new Filter(); }
API void dtsSF_Free(Filter* f) { delete f; }
API Filter* dtsSF_Copy(Filter* f) { return new Filter(*f); }
API int dtsSF_GetIndexCount(Filter* f) { return (int)f->ix.size(); }

API int dtsSF_AddIndexW(Filter* f, const char16_t* path)
{
    FilterIndex x{utf8(path)};
    Index ix;
    if (!byPath(f, x.path)) { stamp(x, ix); f->ix.push_back(x); }
    return (int)(byPath(f, x.path) - f->ix.data());
}

API void dtsSF_SelectNone(Filter* f, int i)
{
    if (FilterIndex* x = at(f, i)) x->ids.clear();
}

API void dtsSF_SelectAll(Filter* f, int i)
{
    FilterIndex* x = at(f, i);
    Index ix;
    if (x && stamp(*x, ix))
        for (const Doc& d : ix.docs)
            if (!d.deleted) x->ids.insert(d.id);
}

// Selects only ids the index had when read.
API void dtsSF_SelectItems(Filter* f, int i, uint32_t first, uint32_t last, int on)
{
    FilterIndex* x = at(f, i);
    int64_t end = !x ? -1 : on ? x->nextId - 1 : x->ids.empty() ? -1 : *x->ids.rbegin();
    for (int64_t id = first; id <= last && id <= end; id++) select(x, (int)id, on);
}

API void dtsSF_SetSelections32(Filter* f, int i, const uint32_t* ids, uint32_t count, int on)
{
    if (FilterIndex* x = at(f, i))
        for (uint32_t k = 0; k < count; k++) select(x, (int)ids[k], on);
}

API void dtsSF_SelectItemsBySearch(Filter* f, int i, const dts_pi_SearchJob* job, int on)
{
    FilterIndex* x = at(f, i);
    Index ix;
    if (!x || !stamp(*x, ix)) return;
    dts_pi_SearchJob j = *job;
    std::u16string path = utf16(x->path);
    j.IndexesToSearch = path.c_str();
    j.FoldersToSearch = nullptr;
    Results r;
    runSearch(&j, &r, nullptr, nullptr);
    for (const Item& it : r.items) select(x, it.docId, on);
}

API Filter* dtsSF_MakeFromSearchResults(Results* r)
{
    Filter* f = new Filter();
    for (const Item& it : r ? r->items : std::vector<Item>())
        if (!it.indexPath.empty()) select(at(f, dtsSF_AddIndexW(f, utf16(it.indexPath).c_str())), it.docId, 1);
    return f;
}

API void dtsSF_And(Filter* f, Filter* o)
{
    for (FilterIndex& x : f->ix) {
        FilterIndex* y = byPath(o, x.path);
        for (auto it = x.ids.begin(); it != x.ids.end();)
            it = y && y->ids.count(*it) ? std::next(it) : x.ids.erase(it);
    }
}

API void dtsSF_Or(Filter* f, Filter* o)
{
    for (const FilterIndex& y : o->ix)
        if (FilterIndex* x = byPath(f, y.path)) x->ids.insert(y.ids.begin(), y.ids.end());
        else f->ix.push_back(y);
}

API void dtsSF_AndNot(Filter* f, Filter* o)
{
    for (FilterIndex& x : f->ix)
        if (FilterIndex* y = byPath(o, x.path))
            for (int id : y->ids) x.ids.erase(id);
}

API int dtsSF_Equals(Filter* f, Filter* o)
{
    for (FilterIndex& x : f->ix)
        if (!byPath(o, x.path) || byPath(o, x.path)->ids != x.ids) return 0;
    return f->ix.size() == o->ix.size();
}

// A header line, then a line an index: path, updated, records, nextId, ids, separated by tabs.
API int dtsSF_Write(Filter* f, const char16_t* name)
{
    std::ostringstream s;
    s << "evveVanFilter\n";
    for (const FilterIndex& x : f->ix) {
        s << x.path << '\t' << x.updated << '\t' << x.records << '\t' << x.nextId;
        for (int id : x.ids) s << '\t' << id;
        s << '\n';
    }
    return writeFile(utf8(name), s.str());
}

API Filter* dtsSF_Read(const char16_t* name)
{
    std::string text, line;
    std::istringstream in(readFile(utf8(name), text) ? text : "");
    if (!std::getline(in, line) || line != "evveVanFilter") return nullptr;
    Filter* f = new Filter();
    while (std::getline(in, line)) {
        FilterIndex x{line.substr(0, line.find('\t'))};
        std::istringstream l(line.substr(x.path.size()));
        l >> x.updated >> x.records >> x.nextId;
        for (int id; l >> id;) x.ids.insert(id);
        f->ix.push_back(x);
    }
    return f;
}

API void* dtsSF_GetItems(Filter* f, int i) { return at(f, i) ? newIntArray({at(f, i)->ids.begin(), at(f, i)->ids.end()}) : nullptr; }
API void* dtsSF_GetIndexPath(Filter* f, int i) { return at(f, i) ? newWString(utf16(at(f, i)->path)) : nullptr; }

// Obsolete: an index changed since read; incomplete: it has documents added since.
API void dtsSF_GetExpiredState(Filter* f, int* obsolete, int* incomplete, int* succeeded)
{
    *obsolete = *incomplete = 0;
    *succeeded = 1;
    for (const FilterIndex& x : f->ix) {
        FilterIndex now = x;
        Index ix;
        if (!stamp(now, ix)) { *succeeded = 0; continue; }
        *obsolete |= now.updated != x.updated || now.records != x.records;
        for (const Doc& d : ix.docs) *incomplete |= !d.deleted && d.id >= x.nextId;
    }
}
