// Stand-in of the native evveVan Engine: the file converter. Input is read as text; options it does not model are ignored.
#include "engine.h"
#include <algorithm>

struct dts_pi_FileConverter {
    const char16_t *AlphabetLocation; int Flags; const char16_t *IndexRetrievedFrom, *InputFile;
    int InputDocId, InputTypeId, TimeoutSeconds; const int* Hits; int HitCount;
    const char16_t *HitsByWord, *InputText, *InputFields; void *IndexCacheHandle, *pConvertJob, *PdfHitRects; int PdfHitRectDataLength;
};
struct dts_pi_OutputInfo {
    const char16_t *AfterHit, *BaseHRef, *BeforeHit, *DocTypeTag, *Footer, *Header, *HtmlHead, *OutputFile;
    int OutputFormat, OutputStringMaxSize, OutputToString;
};
struct dts_pi_FileConverter_Return { int DetectedTypeId; void* OutputString; int WasTruncated; };

// A document's text: from its index (ix, loaded when it is another), else from its file.
bool docText(const Item& it, Index& ix, std::string& text, dts_pi_Error_Return* err)
{
    if (ix.path != it.indexPath) {
        ix = Index();
        ix.path = it.indexPath;
        ix.load();
    }
    Doc* d = ix.find(it.docId);
    if (d) text = d->text;
    else if (!readFile(it.filename, text)) { addError(err, errNotFound, "Cannot read " + it.filename); return false; }
    return true;
}

static std::string escape(const std::string& s, int fmt)
{
    std::string out;
    for (char c : s)
        if (fmt == 226 || fmt == 234) out += c == '&' ? "&amp;" : c == '<' ? "&lt;" : c == '>' ? "&gt;" : fmt == 226 && c == '\n' ? "<br>\n" : std::string(1, c);
        else if (fmt == 212) out += c == '\n' ? "\\par\n" : c == '\\' || c == '{' || c == '}' ? std::string("\\") + c : std::string(1, c);
        else out += c;
    return out;
}

// Words lo..hi (all the text when lo < 0), escaped, hits marked.
std::string markHits(const std::string& text, const std::vector<Word>& ws, int lo, int hi, std::vector<int> hits, const dts_pi_OutputInfo* o)
{
    std::sort(hits.begin(), hits.end());
    size_t pos = lo < 0 ? 0 : ws[lo].start, end = lo < 0 ? text.size() : ws[hi].end;
    std::string out;
    for (int h : hits)
        if (h >= 0 && h < (int)ws.size() && ws[h].start >= pos && ws[h].end <= end) {
            out += escape(text.substr(pos, ws[h].start - pos), o->OutputFormat) + utf8(o->BeforeHit) + escape(text.substr(ws[h].start, ws[h].end - ws[h].start), o->OutputFormat) + utf8(o->AfterHit);
            pos = ws[h].end;
        }
    return out + escape(text.substr(pos, end - pos), o->OutputFormat);
}

// Frames the body in the output format, to a string or a file.
void deliver(const std::string& body, const dts_pi_OutputInfo* o, dts_pi_FileConverter_Return* ret, dts_pi_Error_Return* err)
{
    int f = o->OutputFormat;
    std::string out = utf8(o->Header) + body + utf8(o->Footer);
    if (f == 226) out = "<html><head>" + utf8(o->HtmlHead) + "</head><body>\n" + out + "\n</body></html>\n";
    else if (f == 234) out = "<?xml version=\"1.0\"?>\n<document>" + out + "</document>\n";
    else if (f == 212) out = "{\\rtf1\\ansi\n" + out + "}\n";
    else if (f != 202 && f != 238) // itAnsi, itUTF8
        return addError(err, errUnsupported, "Output format " + std::to_string(f) + " cannot be made");
    if (o->OutputToString) ret->OutputString = newString(out);
    else if (!writeFile(utf8(o->OutputFile), out)) addError(err, errWriteFailed, "Cannot write " + utf8(o->OutputFile));
}

API void dts_pi_DisposeFileConverter(dts_pi_FileConverter* fc)
{
    delete (Item*)fc->pConvertJob;
    fc->pConvertJob = nullptr;
}

API void dts_pi_FileConverter_SetInputItem(dts_pi_FileConverter* fc, dts_pi_SearchResults* r, int iItem)
{
    dts_pi_DisposeFileConverter(fc);
    if (r->resultsHandle && iItem >= 0 && iItem < r->count) fc->pConvertJob = new Item(resultsOf(r)->items[iItem]);
}

API void dts_pi_ExecuteFileConverter(dts_pi_FileConverter* fc, void* extractionOptions, dts_pi_Stream* s, dts_pi_OutputInfo* o,
                                     dts_pi_FileConverter_Return* ret, dts_pi_Error_Return* err)
{
    std::string text;
    std::vector<int> hits(fc->Hits, fc->Hits + (fc->Hits ? fc->HitCount : 0));
    Item* it = (Item*)fc->pConvertJob, in;
    in.filename = utf8(fc->InputFile);
    if (it) hits.insert(hits.end(), it->hits.begin(), it->hits.end());
    if (s->pData && !it) text.assign((const char*)s->pData, s->length);
    else if (fc->InputText && !it) text = utf8(fc->InputText);
    else if (Index ix; !docText(it ? *it : in, ix, text, err)) return;
    ret->DetectedTypeId = detectType(text);
    deliver(markHits(text, words(text), -1, 0, hits, o), o, ret, err);
}
