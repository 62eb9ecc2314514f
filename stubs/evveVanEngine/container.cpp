// Stand-in of the native evveVan Engine: containers (dtsContainerApi_*), tar only, skipping pax and GNU headers.
#include "engine.h"
#include <cstring>

struct NativeContainerItem { const char* name; int64_t size, modified; int index, typeId, isFolder; };
struct TarItem { std::string name, body; int64_t mtime; bool folder; };
struct Box {
    std::string error; std::vector<TarItem> items; int code = 0, cur = -1; bool good = false, dir = false;
    int fail(int c, const std::string& m) { code = c; error = m; return 0; }
};
#define B ((Box*)h)

static int64_t octal(const std::string& s, size_t at) { return strtoll(s.substr(at, 12).c_str(), 0, 8); }

static int open(void* h, bool read, const std::string& d, const std::string& what)
{
    *B = Box();
    if (!read || detectType(d) != 275)
        return B->fail(read ? errBadFormat : errReadFailed, what + (read ? " is not a tar" : " cannot be read"));
    std::vector<TarItem> v;
    for (size_t off = 0; off + 512 <= d.size() && d[off]; ) {
        std::string hd = d.substr(off, 512), name = hd.substr(0, 100).c_str();
        int64_t size = octal(hd, 124); char t = hd[156];
        if ((off += 512) + size > d.size())
            return B->fail(errBadFormat, what + " is cut short");
        name.erase(name.find_last_not_of('/') + 1);
        if (t == '0' || !t || t == '5')
            v.push_back({name, d.substr(off, t == '5' ? 0 : size), octal(hd, 136), t == '5'});
        off += (size + 511) / 512 * 512;
    }
    B->items = v;
    return B->good = true;
}

// Item i, which becomes the current item.
static int found(void* h, int i, NativeContainerItem* d)
{
    if (i < 0 || i >= (int)B->items.size())
        return B->fail(errNotFound, "No such item");
    TarItem& t = B->items[B->cur = i];
    *d = {t.name.c_str(), (int64_t)t.body.size(), t.mtime, i, t.folder ? 0 : detectType(t.body), t.folder};
    return 1;
}

API int dtsContainerApi_GetInfoByName(void* h, const char16_t* n, NativeContainerItem* d)
{
    int i = (int)B->items.size();
    std::string name = utf8(n);
    while (--i >= 0 && B->items[i].name != name) {}
    return found(h, i, d);
}

static bool inDir(void* h) { return B->dir || B->fail(errBadArgument, "Directory not read"); }

API void* dtsContainerApi_Create() { return new Box(); }
API void dtsContainerApi_Destroy(void* h) { delete B; }
API void dtsContainerApi_Close(void* h) { *B = Box(); }
API int dtsContainerApi_Good(void* h) { return B->good; }
API int dtsContainerApi_GetCount(void* h) { return (int)B->items.size(); }
API void* dtsContainerApi_GetContainerTypeName(void* h) { return newString(B->good ? "TAR" : ""); }
API int dtsContainerApi_GetContainerTypeId(void* h) { return B->good ? 275 : 0; }
API const char* dtsContainerApi_GetErrorMessage(void* h) { return B->error.c_str(); }
API int dtsContainerApi_GetErrorCode(void* h) { return B->code; }
API int dtsContainerApi_OpenStream(void* h, dts_pi_Stream* s) { return open(h, true, std::string((const char*)s->pData, s->length), "The stream"); }
API int dtsContainerApi_OpenFile(void* h, const char16_t* f) { std::string d; return open(h, readFile(utf8(f), d), d, utf8(f)); }
API int dtsContainerApi_GetInfoByIndex(void* h, int64_t i, NativeContainerItem* d) { return found(h, (int)i, d); }
API int dtsContainerApi_GetFirst(void* h, NativeContainerItem* d) { return found(h, 0, d); }
API int dtsContainerApi_GetNext(void* h, NativeContainerItem* d) { return found(h, B->cur + 1, d); }
API int dtsContainerApi_ReadDirectory(void* h) { return B->dir = B->good; }
API int dtsContainerApi_FindInDirectoryByOrdinal(void* h, int i, NativeContainerItem* d) { return inDir(h) && found(h, i, d); }
API int dtsContainerApi_FindInDirectoryByName(void* h, const char16_t* n, NativeContainerItem* d) { return inDir(h) && dtsContainerApi_GetInfoByName(h, n, d); }

// Extracts the current item (the one last found): its byte count, at most maxLen copied; -1 when none.
API int dtsContainerApi_ExtractToMemory(void* h, char* buf, int maxLen)
{
    if (B->cur < 0)
        return B->fail(errNotFound, "No current item") - 1;
    std::string& s = B->items[B->cur].body;
    if (buf && maxLen > 0)
        memcpy(buf, s.data(), std::min((int)s.size(), maxLen));
    return (int)s.size();
}

API int dtsContainerApi_ExtractToFile(void* h, const char16_t* f)
{
    return dtsContainerApi_ExtractToMemory(h, nullptr, 0) >= 0
        && (writeFile(utf8(f), B->items[B->cur].body) || B->fail(errWriteFailed, utf8(f) + " cannot be written"));
}
