/*
 * Stand-in for the Windows host: the kernel32/user32 calls that the server's Main and its
 * message loop reach. Each thread has a queue of posted messages; there are no windows, so
 * nothing is translated or dispatched. Mapped for Mono by the dllmap in the exe's config.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/syscall.h>
#include <unistd.h>

#define PM_REMOVE 0x0001
#define WM_QUIT 0x0012

typedef struct
{
	void *hwnd;
	int message;
	intptr_t wParam;
	intptr_t lParam;
	int time;
	int pt_x;
	int pt_y;
} MSG;

typedef struct node
{
	MSG msg;
	struct node *next;
} node;

typedef struct queue
{
	int threadId;
	node *head;
	node *tail;
	struct queue *next;
} queue;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t posted = PTHREAD_COND_INITIALIZER;
static queue *queues;
static int errorMode;

int GetCurrentThreadId(void)
{
	return (int)syscall(SYS_gettid);
}

/* Called with the lock held. */
static queue *queue_of(int threadId)
{
	queue *q;
	for (q = queues; q != NULL; q = q->next)
	{
		if (q->threadId == threadId)
		{
			return q;
		}
	}
	q = calloc(1, sizeof(queue));
	q->threadId = threadId;
	q->next = queues;
	queues = q;
	return q;
}

/* Called with the lock held: takes the first message of q into msg. */
static void take(queue *q, MSG *msg)
{
	node *first = q->head;
	*msg = first->msg;
	q->head = first->next;
	if (q->head == NULL)
	{
		q->tail = NULL;
	}
	free(first);
}

int SetErrorMode(int mode)
{
	int previous = errorMode;
	errorMode = mode;
	return previous;
}

int PostThreadMessage(int threadId, int message, int wParam, int lParam)
{
	node *n = calloc(1, sizeof(node));
	n->msg.message = message;
	n->msg.wParam = wParam;
	n->msg.lParam = lParam;
	pthread_mutex_lock(&lock);
	queue *q = queue_of(threadId);
	if (q->tail != NULL)
	{
		q->tail->next = n;
	}
	else
	{
		q->head = n;
	}
	q->tail = n;
	pthread_cond_broadcast(&posted);
	pthread_mutex_unlock(&lock);
	return 1;
}

int PeekMessage(MSG *msg, void *hwnd, int msgMin, int msgMax, int remove)
{
	int found;
	pthread_mutex_lock(&lock);
	queue *q = queue_of(GetCurrentThreadId());
	found = q->head != NULL;
	if (found)
	{
		if (remove & PM_REMOVE)
		{
			take(q, msg);
		}
		else
		{
			*msg = q->head->msg;
		}
	}
	pthread_mutex_unlock(&lock);
	return found;
}

/* Blocks until a message is posted to the calling thread; with msg, takes it. */
static int wait_for(MSG *msg)
{
	pthread_mutex_lock(&lock);
	queue *q = queue_of(GetCurrentThreadId());
	while (q->head == NULL)
	{
		pthread_cond_wait(&posted, &lock);
	}
	if (msg != NULL)
	{
		take(q, msg);
	}
	pthread_mutex_unlock(&lock);
	return msg == NULL || msg->message != WM_QUIT;
}

int GetMessageA(MSG *msg, void *hwnd, int msgMin, int msgMax)
{
	return wait_for(msg);
}

int GetMessageW(MSG *msg, void *hwnd, int msgMin, int msgMax)
{
	return wait_for(msg);
}

void WaitMessage(void)
{
	wait_for(NULL);
}

int TranslateMessage(MSG *msg)
{
	return 0;
}

intptr_t DispatchMessageA(MSG *msg)
{
	return 0;
}

intptr_t DispatchMessageW(MSG *msg)
{
	return 0;
}

int IsWindowUnicode(void *hwnd)
{
	return 0;
}
